// Stand-in for the game engine: legacy Animation. Nothing moves; an animation state's time runs
// with game time times its speed while it plays, and a clip that does not loop stops when its time
// reaches its length (the time then stays at the length). A clip named but never given a length
// lasts AnimationState.DefaultLength seconds.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps animation state only. Named states are made on first use. Play marks one state playing
	/// and stops the rest. Tick moves each playing state's time forward and stops a clip that does
	/// not loop at its length.
	/// </summary>
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = AnimationState.DefaultLength;
		public WrapMode wrapMode { get; set; }
	}

	[System.Serializable]
	public sealed class AnimationState
	{
		/// <summary>Length in seconds of a clip the animation does not know.</summary>
		public const float DefaultLength = 1f;

		internal bool m_playing;

		public string name { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get; set; } = DefaultLength;
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public bool enabled { get { return m_playing; } set { m_playing = value; } }
		public AnimationClip clip { get; internal set; }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		/// <summary>
		/// For a name with no clip, Unity gives null, but this stub makes a new state and keeps it.
		/// </summary>
		public AnimationState this[string name]
		{
			get { return State(name); }
		}

		AnimationState State(string name)
		{
			foreach (AnimationState s in m_states)
				if (s.name == name) return s;
			var st = new AnimationState { name = name, wrapMode = wrapMode };
			m_states.Add(st);
			return st;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = State(newName);
			s.clip = clip;
			s.length = clip != null ? clip.length : AnimationState.DefaultLength;
			s.wrapMode = clip != null ? clip.wrapMode : wrapMode;
		}

		public int GetClipCount() { return m_states.Count; }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.m_playing) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			foreach (AnimationState s in m_states)
				if (s.name == name) return s.m_playing;
			return false;
		}

		public bool Play()
		{
			return Play(clip != null ? clip.name : (m_states.Count > 0 ? m_states[0].name : null));
		}

		public bool Play(string animation)
		{
			if (animation == null) return false;
			foreach (AnimationState s in m_states) s.m_playing = false;
			AnimationState st = State(animation);
			st.time = 0f;
			st.m_playing = true;
			return true;
		}

		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public bool Play(PlayMode mode) { return Play(); }

		/// <summary>
		/// Switches at once with no blending, where Unity fades over fadeLength.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			return State(animation);
		}

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

		public void Stop()
		{
			foreach (AnimationState s in m_states) { s.m_playing = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			AnimationState s = State(name);
			s.m_playing = false;
			s.time = 0f;
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_states) s.time = 0f;
		}

		public void Rewind(string name) { State(name).time = 0f; }

		/// <summary>
		/// Does nothing, where Unity applies the current states to the object.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		internal void Tick(float dt)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			foreach (AnimationState s in m_states)
			{
				if (!s.m_playing) continue;
				s.time += dt * s.speed;
				bool loops = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever;
				if (!loops && s.time >= s.length)
				{
					s.time = s.length;
					s.m_playing = false;
				}
			}
		}
	}
}
