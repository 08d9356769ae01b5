// Stand-in for the game engine: UnityEngine.Screen and Resolution. There is no window: the size is a
// setting (default 720x1280, a portrait phone) that the host or SetResolution may change.
namespace UnityEngine
{
	public sealed class Screen
	{
		static int s_Width = 720;
		static int s_Height = 1280;

		public static int width { get { return s_Width; } set { s_Width = value; } }
		public static int height { get { return s_Height; } set { s_Height = value; } }
		public static bool fullScreen { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
			fullScreen = fullscreen;
		}

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = s_Width;
				r.height = s_Height;
				r.refreshRate = 60;
				return r;
			}
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}
}
