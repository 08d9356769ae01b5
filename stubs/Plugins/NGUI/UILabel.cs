// Stand-in for the NGUI UI toolkit: UILabel, a text widget. It keeps its text and style.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	/// <summary>
	/// Setting text only stores it and calls MarkAsChanged; unlike NGUI's UILabel, no text is laid
	/// out here, so nothing resizes or wraps to fit it.
	/// </summary>
	public string text { get { return mText; } set { mText = value ?? ""; MarkAsChanged(); } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; MarkAsChanged(); } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; MarkAsChanged(); } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; MarkAsChanged(); } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; MarkAsChanged(); } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; MarkAsChanged(); } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; MarkAsChanged(); } }
}
