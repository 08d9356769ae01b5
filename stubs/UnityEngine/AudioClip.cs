// Stand-in for the game engine: UnityEngine.AudioClip, a sound asset; nothing is played, only its length is kept.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }

		/// <summary>Length in seconds (0 for a blank placeholder unless the host sets it).</summary>
		public float length { get; set; }
	}
}
