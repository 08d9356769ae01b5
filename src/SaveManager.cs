using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Per-account key store (clover and invite times, notices, options, sno). It is kept in its own
/// file "SaveData.json" under Application.persistentDataPath, apart from PlayerPrefs, so DeleteAll
/// on logout or an account switch leaves AUTO_LOGIN and the other PlayerPrefs keys alone.
/// The file is read on first use and again when persistentDataPath has changed; every change is
/// written at once.
/// </summary>
public static class SaveManager
{
	const string FileName = "SaveData.json";
	static readonly object _lock = new object();
	static Dictionary<string, string> _values;
	static string _loadedDir;

	static Dictionary<string, string> Values()
	{
		string dir = Application.persistentDataPath;
		if (_values == null || _loadedDir != dir)
		{
			_loadedDir = dir;
			string path = Path.Combine(dir, FileName);
			_values = File.Exists(path)
				? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
				: new Dictionary<string, string>();
		}
		return _values;
	}

	static void Write()
	{
		Directory.CreateDirectory(_loadedDir);
		File.WriteAllText(Path.Combine(_loadedDir, FileName), JsonConvert.SerializeObject(_values));
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		lock (_lock)
		{
			string value;
			int result;
			if (Values().TryGetValue(key, out value) && int.TryParse(value, out result))
				return result;
			return defaultValue;
		}
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString());
	}

	public static string GetString(string key, string defaultValue = "")
	{
		lock (_lock)
		{
			string value;
			return Values().TryGetValue(key, out value) ? value : defaultValue;
		}
	}

	public static void SetString(string key, string value)
	{
		lock (_lock)
		{
			Values()[key] = value ?? "";
			Write();
		}
	}

	public static bool HasKey(string key)
	{
		lock (_lock)
		{
			return Values().ContainsKey(key);
		}
	}

	public static void DeleteKey(string key)
	{
		lock (_lock)
		{
			if (Values().Remove(key))
				Write();
		}
	}

	public static void DeleteAll()
	{
		lock (_lock)
		{
			Values().Clear();
			Write();
		}
	}

	public static void Save()
	{
		lock (_lock)
		{
			Values();
			Write();
		}
	}
}
