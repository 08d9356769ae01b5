// Stand-in for the NGUI UI toolkit: UITable, which lays its children out in rows and columns sized
// to the children (the largest widget in each child).
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	/// <summary>Children a row holds before the next row starts; 0 puts every child on one row.</summary>
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	public void Reposition()
	{
		Transform t = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
		}

		int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
		int rows = (children.Count + cols - 1) / cols;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[Mathf.Max(1, rows)];
		for (int i = 0; i < children.Count; ++i)
		{
			Vector2 size = SizeOf(children[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
		}

		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < children.Count; ++c)
			{
				Transform child = children[r * cols + c];
				child.localPosition = new Vector3(x + padding.x, y - padding.y, child.localPosition.z);
				x += colWidth[c] + padding.x * 2f;
			}
			y -= rowHeight[r] + padding.y * 2f;
		}
	}

	static Vector2 SizeOf(Transform child)
	{
		Vector2 size = Vector2.zero;
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
		{
			size.x = Mathf.Max(size.x, w.width);
			size.y = Mathf.Max(size.y, w.height);
		}
		return size;
	}
}
