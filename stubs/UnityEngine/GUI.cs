// Stand-in for the game engine: UnityEngine.GUI and GUILayout, the immediate-mode debug GUI. Nothing is
// drawn and buttons are never pressed.
namespace UnityEngine
{
	public class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }

		public static bool Button(Rect position, string text) { return false; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUILayout
	{
		public static void Label(string text) { }
		public static bool Button(string text) { return false; }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}
}
