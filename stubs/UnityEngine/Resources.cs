// Stand-in for the game engine: Resources. A path names
//   - a text asset when a file of that name (any extension) is in the resources folder
//     (EngineHost.ResourcesFolder: env GAME_RESOURCES_DIR, else the nearest "src/Resources" above
//     the program or the current directory);
//   - a prefab when it is a key of EngineHost.PrefabComponents, starts with "Prefab/" or "Menu/",
//     or its last segment names a component class: a blank placeholder GameObject named after the
//     last segment, carrying the classes of EngineHost.PrefabComponents[path] or else the class of
//     that name (see Placeholders.cs), then wired by EngineHost.PrefabWiring[path] if the host gives
//     one. It is a template outside the scene: Instantiate copies it;
//   - an AudioClip under "Audio/", otherwise a blank Texture2D (missing art).
// A typed load makes what the type asks for. The same path gives the same object until Reset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static string s_folder;
		static bool s_folderSearched;

		internal static string Folder
		{
			get
			{
				if (s_folder == null && !s_folderSearched)
				{
					s_folderSearched = true;
					s_folder = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
					foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
						for (DirectoryInfo d = new DirectoryInfo(start); s_folder == null && d != null; d = d.Parent)
						{
							string candidate = Path.Combine(d.FullName, "src", "Resources");
							if (Directory.Exists(candidate)) s_folder = candidate;
						}
				}
				return s_folder;
			}
			set { s_folder = value; }
		}

		internal static void ClearCache()
		{
			s_cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + "|" + path;
			Object found;
			if (s_cache.TryGetValue(key, out found) && !found.m_destroyed) return found;
			found = Make(path, type);
			if (!ReferenceEquals(found, null)) s_cache[key] = found;
			return found;
		}

		static Object Make(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			string file = FindFile(path);
			if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
			{
				if (file == null) return null;
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			}
			if (type == typeof(GameObject) || (type == typeof(Object) && IsPrefabPath(path, name)))
				return Prefab(path, name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = (GameObject)Load(path, typeof(GameObject));
				return prefab.GetComponent(type);
			}
			if (type == typeof(Object)) type = path.StartsWith("Audio/") ? typeof(AudioClip) : typeof(Texture2D);
			else if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			var asset = (Object)EngineHost.Construct(type);
			asset.name = name;
			return asset;
		}

		static string FindFile(string path)
		{
			string folder = Folder;
			if (folder == null) return null;
			string full = Path.Combine(folder, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			if (File.Exists(full)) return full;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta")) return f;
			return null;
		}

		static bool IsPrefabPath(string path, string name)
		{
			return EngineHost.PrefabComponents.ContainsKey(path) || path.StartsWith("Prefab/") || path.StartsWith("Menu/")
				|| EngineHost.FindType(name) != null;
		}

		static GameObject Prefab(string path, string name)
		{
			bool old = EngineHost.s_creatingAsset;
			EngineHost.s_creatingAsset = true;
			var go = new GameObject(name);
			EngineHost.s_creatingAsset = old;
			EngineHost.MarkPlaceholder(go);
			string[] classes;
			if (!EngineHost.PrefabComponents.TryGetValue(path, out classes))
				classes = EngineHost.FindType(name) != null ? new[] { name } : new string[0];
			foreach (string c in classes) go.AddComponent(c);
			Action<GameObject> wire;
			if (EngineHost.PrefabWiring.TryGetValue(path, out wire)) wire(go);
			return go;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { m_isDone = true };
		}
	}
}
