// The start: plays the engine's part for the game's scripts. It points the game at the server and
// file server given in the settings, registers the scene builders, loads "Load" and runs frames,
// carrying out one command a line:
//   wait SECONDS          run the game for that much game time
//   click PATH            press and release on the object through UICamera, then run 0.3 s
//   send PATH METHOD [ARG] what a button wired in the editor sends: ARG is an object path, a number
//                         or a text; without ARG the object itself is sent, as UIButtonPoko does
//   type PATH TEXT        enter text into the UIInput at PATH
//   drag X,Y X,Y ...      board cells (column, row in the column): press the first block, move over
//                         the others, release; a cell may also be a block type (as "blockBomb"):
//                         the first such block on the board
//   drag PATH DX,DY       press on the object, move the pointer by DX,DY screen pixels, release
//                         (a scroll list moves with it: a negative DY shows what is above)
//   key escape            the Escape key for one frame
//   background SECONDS    the game goes to the background (OnApplicationPause(true)), that many
//                         seconds of the system clock pass with no frames, and it comes back
//   (a PATH may hold spaces, as in "/MenuTopUIRoot/Camera/Anchor center": the longest run of
//   leading words that names an active object is the path; in an absolute PATH a segment may end
//   in #N, the N-th active child of that name, as in "/A/_item(Clone)#6")
//   show                  print every active object's path with its labels, sprites and button
//                         targets, and in a game the board: a line per column, its blocks by row
//   quit                  stop
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
	public class Settings
	{
		public string Server = Env("GAME_SERVER", "http://127.0.0.1:8080/svc/");
		public string Cdn = Env("GAME_CDN", null);
		public string DataDir = Env("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-player-data"));
		public float Speed = float.Parse(Env("GAME_SPEED", "1"), CultureInfo.InvariantCulture);
		public string Script = Env("GAME_SCRIPT", null);
		public string Friends = Env("GAME_FRIENDS", Path.Combine(AppContext.BaseDirectory, "friends.txt"));

		static string Env(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		/// <summary>Options override the environment: --server URL --cdn URL --data DIR --speed N --script FILE --friends FILE.</summary>
		public static Settings Parse(string[] args)
		{
			var s = new Settings();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--server": s.Server = args[i + 1]; break;
					case "--cdn": s.Cdn = args[i + 1]; break;
					case "--data": s.DataDir = args[i + 1]; break;
					case "--speed": s.Speed = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
					case "--script": s.Script = args[i + 1]; break;
					case "--friends": s.Friends = args[i + 1]; break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			if (s.Cdn == null) s.Cdn = new Uri(new Uri(s.Server), "/public/").ToString();
			return s;
		}
	}

	public static class Host
	{
		public static TextWriter Output = Console.Out;

		public static void Boot(Settings s)
		{
			EngineHost.Reset();
			Directory.CreateDirectory(s.DataDir);
			Application.persistentDataPath = s.DataDir;
			EngineHost.Speed = s.Speed;
			Global.gameServerAddress = s.Server;
			Global.cdnAddress = s.Cdn;
			KTPlay.Load(s.Friends);
			Scenes.Register();
			EngineHost.LoadScene("Load");
			EngineHost.Step();
		}

		/// <summary>Carries out one command line; false once the player should stop.</summary>
		public static bool Execute(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return true;
			string rest = w.Length > 1 ? w[1] : "";
			switch (w[0])
			{
				case "wait":
					EngineHost.Run(float.Parse(rest, CultureInfo.InvariantCulture));
					break;
				case "click":
					if (!UICamera.Click(Find(rest))) Output.WriteLine("click dropped: " + rest);
					EngineHost.Run(0.3f);
					break;
				case "send":
				{
					string tail;
					GameObject go = Find(SplitPath(rest, out tail));
					string[] a = tail.Split(new[] { ' ' }, 2);
					go.SendMessage(a[0], a.Length > 1 ? Argument(a[1]) : go, SendMessageOptions.DontRequireReceiver);
					EngineHost.Run(0.3f);
					break;
				}
				case "type":
				{
					string text;
					Find(SplitPath(rest, out text)).GetComponent<UIInput>().value = text;
					EngineHost.Step();
					break;
				}
				case "drag":
					if (rest.StartsWith("/"))
					{
						string delta;
						DragBy(Find(SplitPath(rest, out delta)), delta.Split(','));
					}
					else
						Drag(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
					break;
				case "key":
					if (rest != "escape") throw new ArgumentException("only 'key escape' is known");
					Input.SetKey(KeyCode.Escape, true);
					EngineHost.Step();
					Input.SetKey(KeyCode.Escape, false);
					EngineHost.Step();
					break;
				case "background":
					EngineHost.SendApplicationPause(true);
					Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)));
					EngineHost.SendApplicationPause(false);
					EngineHost.Step();
					break;
				case "show":
					Output.Write(Show());
					break;
				case "quit":
					return false;
				default:
					throw new ArgumentException("unknown command " + w[0]);
			}
			return !EngineHost.QuitRequested;
		}

		static GameObject Find(string path)
		{
			GameObject go = Resolve(path);
			if (go == null) throw new ArgumentException("no active object " + path);
			return go;
		}

		// GameObject.Find, but in an absolute path a segment "name#N" is the N-th active child of
		// that name (1 = the first), so that same-named rows can be told apart.
		static GameObject Resolve(string path)
		{
			if (!path.StartsWith("/") || path.IndexOf('#') < 0) return GameObject.Find(path);
			Transform at = null;
			foreach (string segment in path.Substring(1).Split('/'))
			{
				int hash = segment.LastIndexOf('#'), n;
				string name = segment;
				if (hash >= 0 && int.TryParse(segment.Substring(hash + 1), out n)) name = segment.Substring(0, hash);
				else n = 1;
				IEnumerable children = at == null ? Array.ConvertAll(EngineHost.GetRootObjects(), g => g.transform) : (IEnumerable)at;
				at = null;
				foreach (Transform t in children)
					if (t.name == name && t.gameObject.activeInHierarchy && --n == 0) { at = t; break; }
				if (at == null) return null;
			}
			return at.gameObject;
		}

		// Object names may hold spaces ("Anchor center"): the path is the longest run of leading
		// words that names an active object; the words after it are returned in tail.
		static string SplitPath(string rest, out string tail)
		{
			string[] w = rest.Split(' ');
			int k = w.Length;
			while (k > 1 && Resolve(string.Join(" ", w, 0, k)) == null) k--;
			tail = string.Join(" ", w, k, w.Length - k);
			return string.Join(" ", w, 0, k);
		}

		static object Argument(string text)
		{
			int n;
			if (int.TryParse(text, out n)) return n;
			GameObject go = Resolve(text);
			return go != null ? (object)go : text;
		}

		// Presses the first block, moves the pointer over the others frame by frame, releases.
		static void Drag(string[] cells)
		{
			if (BlockManager.instance == null) throw new ArgumentException("no board in this scene");
			Camera camera = BlockManager.instance._blockCamera;
			Block first = null;
			Vector3 last = Vector3.zero;
			foreach (string cell in cells)
			{
				string[] xy = cell.Split(',');
				Block block = xy.Length == 2 ? BlockManager.instance.blockList[int.Parse(xy[0])][int.Parse(xy[1])]
					: Array.Find(BlockManager.instance.randomBlocks, b => b.Type.ToString() == cell);
				Vector3 screen = camera.WorldToScreenPoint(block.transform.position);
				Input.SetMousePosition(screen);
				if (first == null)
				{
					first = block;
					if (!UICamera.Press(block.gameObject)) Output.WriteLine("drag dropped: " + cell);
				}
				else
					UICamera.Drag(screen - last);
				last = screen;
				EngineHost.Step();
			}
			UICamera.Release(first != null ? first.gameObject : null);
			EngineHost.Run(0.3f);
		}

		// Presses the object, moves the pointer by the delta over five frames, releases.
		static void DragBy(GameObject go, string[] delta)
		{
			Vector2 step = new Vector2(float.Parse(delta[0], CultureInfo.InvariantCulture), float.Parse(delta[1], CultureInfo.InvariantCulture)) / 5f;
			if (!UICamera.Press(go)) Output.WriteLine("drag dropped: " + go.name);
			for (int i = 0; i < 5; i++)
			{
				UICamera.Drag(step);
				EngineHost.Step();
			}
			UICamera.Release(go);
			EngineHost.Run(0.3f);
		}

		/// <summary>The screen: every active object's path with its labels' text, sprite names and button targets.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			foreach (GameObject root in EngineHost.GetRootObjects())
				Show(root.transform, "", sb);
			if (BlockManager.instance != null && BlockManager.instance.blockList[0] != null)
				for (int x = 0; x < BlockManager.instance.blockList.Length; x++)
					sb.Append("board ").Append(x).Append(':').AppendLine(string.Concat(BlockManager.instance.blockList[x].ConvertAll(b => " " + (b != null ? b.Type.ToString() : "-"))));
			return sb.ToString();
		}

		static void Show(Transform t, string parentPath, StringBuilder sb)
		{
			if (!t.gameObject.activeSelf) return;
			string path = parentPath + "/" + t.name;
			var line = new StringBuilder(path);
			foreach (UILabel l in t.GetComponents<UILabel>())
				if (!string.IsNullOrEmpty(l.text)) line.Append(" text=\"").Append(l.text.Replace("\n", "\\n")).Append('"');
			foreach (UISprite s in t.GetComponents<UISprite>())
				if (!string.IsNullOrEmpty(s.spriteName)) line.Append(" sprite=").Append(s.spriteName);
			foreach (UIButtonPoko b in t.GetComponents<UIButtonPoko>())
				if (!string.IsNullOrEmpty(b.functionName))
					line.Append(" button=").Append(b.target != null ? b.target.name : t.name).Append('.').Append(b.functionName);
			sb.AppendLine(line.ToString());
			foreach (Transform child in t)
				Show(child, path, sb);
		}
	}
}
