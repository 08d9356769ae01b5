// Stand-in for the NGUI UI toolkit: NGUITools, helpers for building and switching UI object trees.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Makes a copy of the prefab under the parent, keeping the prefab's local position, rotation and
	/// scale. The copy and its children take the parent's layer: prefabs here are blank placeholders
	/// without the UI layer their art would carry, and the UI cameras only reach their own layers.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			Vector3 pos = prefab.transform.localPosition;
			Quaternion rot = prefab.transform.localRotation;
			Vector3 scale = prefab.transform.localScale;
			t.parent = parent.transform;
			t.localPosition = pos;
			t.localRotation = rot;
			t.localScale = scale;
			SetLayer(go, parent.layer);
		}
		return go;
	}

	static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	/// <summary>Switches the object and everything under it on or off.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, state);
		go.SetActive(state);
	}

	/// <summary>
	/// The first T on the object or one of its parents. When none has one, the object's own
	/// GetComponent answers (a placeholder gets a blank one; otherwise null).
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		if (trans == null) return null;
		for (Transform t = trans; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return trans.GetComponent<T>();
	}
}
