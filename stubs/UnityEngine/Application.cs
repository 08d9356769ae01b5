// Stand-in for the game engine: Application. Scenes are the builders registered with
// EngineHost.RegisterScene; LoadLevel loads at the end of the frame, LoadLevelAsync too and its
// operation is done from the next frame. The platform is a desktop player (neither an editor nor a
// phone). Quit sets EngineHost.QuitRequested; OpenURL only logs the address.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		static string s_persistentDataPath;

		public static void LoadLevel(string name)
		{
			EngineHost.RequestScene(name);
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(EngineHost.SceneName(index));
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return EngineHost.RequestScene(levelName);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return LoadLevelAsync(EngineHost.SceneName(index));
		}

		public static string loadedLevelName { get { return EngineHost.s_loadedLevelName; } }
		public static int loadedLevel { get { return EngineHost.s_loadedLevel; } }

		/// <summary>Where the game keeps its files; settable by the player (default: a folder in the temp dir).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null) s_persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent-data");
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
			set { s_persistentDataPath = value; }
		}

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}

		public static void CaptureScreenshot(string filename)
		{
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
		}
	}
}
