// Stand-in for the game engine: LayerMask, a bit mask of layers, and the layer names. The built-in
// layers have their usual numbers; any other name asked for gets the next free user layer (8..31).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly List<string> s_userLayers = new List<string>();

		int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m;
			m.m_Mask = intVal;
			return m;
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < s_names.Length; i++)
				if (s_names[i] == layerName) return i;
			int u = s_userLayers.IndexOf(layerName);
			if (u < 0)
			{
				if (s_userLayers.Count >= 24) return -1;
				s_userLayers.Add(layerName);
				u = s_userLayers.Count - 1;
			}
			return 8 + u;
		}

		public static string LayerToName(int layer)
		{
			if (layer >= 0 && layer < s_names.Length) return s_names[layer];
			int u = layer - 8;
			return u >= 0 && u < s_userLayers.Count ? s_userLayers[u] : "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0) mask |= 1 << l;
			}
			return mask;
		}
	}
}
