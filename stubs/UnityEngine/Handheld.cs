// Stand-in for the game engine: UnityEngine.Handheld, phone-only features; there is no phone, so nothing happens.
namespace UnityEngine
{
	public sealed class Handheld
	{
		public static void Vibrate() { }
	}
}
