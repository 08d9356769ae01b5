// Stand-in for the NGUI UI toolkit: UISprite, a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; MarkAsChanged(); } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; MarkAsChanged(); } }
}
