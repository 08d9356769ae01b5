// Stand-in for the game engine: UnityEngine.PlayerPrefs, small typed settings kept in the file
// "PlayerPrefs.txt" under Application.persistentDataPath. The file is read on first use and again
// whenever persistentDataPath has changed; every change is written at once (Save writes too).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static readonly object s_Lock = new object();
		static Dictionary<string, object> s_Values;
		static string s_LoadedDir;

		// Callers hold s_Lock.
		static Dictionary<string, object> Values()
		{
			// Settings live in a text file under persistentDataPath and are read again when that
			// path changes, unlike Unity, which keeps them in a platform store such as the
			// registry or a plist file.
			string dir = Application.persistentDataPath;
			if (s_Values == null || s_LoadedDir != dir)
			{
				s_LoadedDir = dir;
				s_Values = Load(Path.Combine(dir, FileName));
			}
			return s_Values;
		}

		// One entry a line: type letter (i, f, s), tab, escaped key, tab, escaped value.
		static Dictionary<string, object> Load(string path)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(path)) return values;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				string raw = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i": values[key] = int.Parse(raw, CultureInfo.InvariantCulture); break;
					case "f": values[key] = float.Parse(raw, CultureInfo.InvariantCulture); break;
					case "s": values[key] = raw; break;
				}
			}
			return values;
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string type, raw;
				if (kv.Value is int) { type = "i"; raw = ((int)kv.Value).ToString(CultureInfo.InvariantCulture); }
				else if (kv.Value is float) { type = "f"; raw = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture); }
				else { type = "s"; raw = (string)kv.Value; }
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(raw)).Append('\n');
			}
			Directory.CreateDirectory(s_LoadedDir);
			File.WriteAllText(Path.Combine(s_LoadedDir, FileName), sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value)
		{
			// Each set writes the whole file at once in this stub, while Unity keeps changes in
			// memory until Save is called or the application quits.
			lock (s_Lock) { Values()[key] = value; Write(); }
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (s_Lock)
			{
				object v;
				if (Values().TryGetValue(key, out v) && v is T) return (T)v;
				return defaultValue;
			}
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static bool HasKey(string key)
		{
			lock (s_Lock) { return Values().ContainsKey(key); }
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock) { if (Values().Remove(key)) Write(); }
		}

		public static void DeleteAll()
		{
			lock (s_Lock) { Values().Clear(); Write(); }
		}

		public static void Save()
		{
			lock (s_Lock) { Values(); Write(); }
		}
	}
}
