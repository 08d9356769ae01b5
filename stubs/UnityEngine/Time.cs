// Stand-in for the game engine: Time. Every frame lasts EngineHost.FrameSeconds (1/30 s) times
// timeScale; realtimeSinceStartup counts whole frames too (unscaled), so it agrees with game time
// at any pacing speed of the player.
namespace UnityEngine
{
	public sealed class Time
	{
		public static float deltaTime { get { return EngineHost.s_deltaTime; } }
		public static float unscaledDeltaTime { get { return EngineHost.FrameSeconds; } }
		public static float smoothDeltaTime { get { return EngineHost.s_deltaTime; } }
		public static float time { get { return (float)EngineHost.s_time; } }
		public static float unscaledTime { get { return (float)EngineHost.s_unscaledTime; } }
		public static float realtimeSinceStartup { get { return (float)EngineHost.s_unscaledTime; } }
		public static int frameCount { get { return EngineHost.s_frameCount; } }

		public static float timeScale
		{
			get { return EngineHost.s_timeScale; }
			set { EngineHost.s_timeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return EngineHost.s_fixedDeltaTime; }
			set { EngineHost.s_fixedDeltaTime = value; }
		}
	}
}
