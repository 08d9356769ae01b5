// Stand-in for the game engine: audio. Nothing is heard; an AudioSource counts as playing from
// Play for its clip's length (unscaled time; forever when looping), until Stop or Pause.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool m_playing;
		double m_startTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public bool ignoreListenerVolume { get; set; }

		public float time
		{
			get { return isPlaying ? (float)(EngineHost.s_unscaledTime - m_startTime) : 0f; }
			set { m_startTime = EngineHost.s_unscaledTime - value; }
		}

		public bool isPlaying
		{
			get
			{
				if (!m_playing || clip == null) return false;
				return loop || EngineHost.s_unscaledTime - m_startTime < clip.length / (pitch > 0f ? pitch : 1f);
			}
		}

		public void Play()
		{
			m_playing = clip != null;
			m_startTime = EngineHost.s_unscaledTime;
		}

		public void Play(ulong delay)
		{
			// The delay is ignored here, while Unity waits that many samples before starting.
			Play();
		}

		public void PlayDelayed(float delay)
		{
			Play();
			m_startTime += delay;
		}

		public void Stop()
		{
			m_playing = false;
		}

		public void Pause()
		{
			// Pause acts as Stop here: the next Play starts from zero, whereas Unity keeps a
			// paused source's position and resumes there.
			m_playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
