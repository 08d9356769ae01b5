using UnityEngine;

/// <summary>
/// A label drawn with both an outline and a drop shadow. The stock label draws one effect
/// (effectStyle, effectColor); this one draws the label with that effect, then puts a copy of all
/// of it behind, moved by shadowOffset and filled with shadowColor.
/// </summary>
public class UILabelShadowOutline : UILabel
{
	public Color shadowColor = Color.black;
	public Vector2 shadowOffset = new Vector2(1f, -1f);

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		int start = verts.size;
		base.OnFill(verts, uvs, cols);
		int end = verts.size;

		// The copies go on top, drawn as the label; the originals become the shadow underneath.
		for (int i = start; i < end; ++i)
		{
			verts.Add(verts.buffer[i]);
			uvs.Add(uvs.buffer[i]);
			cols.Add(cols.buffer[i]);
		}

		Color c = shadowColor;
		c.a *= alpha;
		Color32 shadow = c;

		for (int i = start; i < end; ++i)
		{
			Vector3 v = verts.buffer[i];
			v.x += shadowOffset.x;
			v.y += shadowOffset.y;
			verts.buffer[i] = v;
			cols.buffer[i] = shadow;
		}
	}
}
