using UnityEngine;

/// <summary>
/// Block body sprite that can be cut off at the board's top edge. candyRatio 1 draws the whole
/// sprite, 0 draws nothing, and a negative value -r keeps only the bottom r of its height.
/// </summary>
public class UIBlockSprite : UISprite
{
	float _candyRatio = 1f;

	public float candyRatio {
		get { return _candyRatio; }
		set {
			if (_candyRatio != value) {
				_candyRatio = value;
				MarkAsChanged();
			}
		}
	}

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		if (_candyRatio == 0f) {
			return;
		}

		int start = verts.size;
		base.OnFill(verts, uvs, cols);
		if (_candyRatio > 0f || verts.size == start) {
			return;
		}

		float minY = verts[start].y;
		float maxY = verts[start].y;
		for (int i = start; i < verts.size; ++i) {
			minY = Mathf.Min(minY, verts[i].y);
			maxY = Mathf.Max(maxY, verts[i].y);
		}
		float cutY = minY + (maxY - minY) * -_candyRatio;

		// Quads come as bottom-left, top-left, top-right, bottom-right. Tops above the cut come down
		// to it, with their UVs moved the same share of the way.
		for (int i = start; i + 3 < verts.size; i += 4) {
			float bottom = verts[i].y;
			float top = verts[i + 1].y;
			if (top <= cutY) {
				continue;
			}
			float t = (bottom >= cutY) ? 0f : (cutY - bottom) / (top - bottom);
			for (int k = 0; k < 4; ++k) {
				Vector3 v = verts[i + k];
				if (k == 1 || k == 2) {
					Vector2 uvBottom = uvs[i + (k == 1 ? 0 : 3)];
					Vector2 uvTop = uvs[i + k];
					uvs[i + k] = new Vector2(uvTop.x, uvBottom.y + (uvTop.y - uvBottom.y) * t);
				}
				v.y = Mathf.Min(v.y, cutY);
				verts[i + k] = v;
			}
		}
	}
}
