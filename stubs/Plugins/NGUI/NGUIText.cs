// Stand-in for the NGUI UI toolkit: NGUIText, the text layout helper; the scripts use its Alignment.
public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right }
}
