// Stand-in for the game engine: UnityEngine.Material; keeps the values set on it, renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material() { color = Color.white; renderQueue = 2000; }

		public Material(Shader shader) : this() { this.shader = shader; }

		public Material(Material source) : this()
		{
			if (source == null) return;
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			foreach (KeyValuePair<string, Color> kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, float> kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Texture> kv in source.m_Textures) m_Textures[kv.Key] = kv.Value;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		/// <summary>
		/// A property never set reads as transparent black here with no message, while Unity
		/// reports an error when the shader lacks that property.
		/// </summary>
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
	}
}
