// Stand-in for UnityEngine.PlayerPrefs: keys kept in memory, read from a JSON file at first use
// and written back by Save(). The file is GAME_PREFS_PATH, else prefs.json in the user's local
// application data folder; Host.Reset points it elsewhere for a test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string path;

		internal static string FilePath
		{
			get
			{
				if (path == null)
				{
					path = Environment.GetEnvironmentVariable("GAME_PREFS_PATH");
					if (string.IsNullOrEmpty(path))
						path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GamePrefs", "prefs.json");
				}
				return path;
			}
		}

		/// <summary>Forgets what is in memory; the next use reads the given file.</summary>
		internal static void Use(string filePath)
		{
			path = filePath;
			values = null;
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					values = Load();
				return values;
			}
		}

		static Dictionary<string, object> Load()
		{
			var loaded = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return loaded;
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(FilePath)))
			{
				foreach (JsonProperty section in document.RootElement.EnumerateObject())
					foreach (JsonProperty entry in section.Value.EnumerateObject())
					{
						if (section.Name == "ints")
							loaded[entry.Name] = entry.Value.GetInt32();
						else if (section.Name == "floats")
							loaded[entry.Name] = entry.Value.GetSingle();
						else
							loaded[entry.Name] = entry.Value.GetString();
					}
			}
			return loaded;
		}

		public static void Save()
		{
			var file = new Dictionary<string, Dictionary<string, object>>
			{
				{ "ints", new Dictionary<string, object>() },
				{ "floats", new Dictionary<string, object>() },
				{ "strings", new Dictionary<string, object>() },
			};
			foreach (KeyValuePair<string, object> entry in Values)
				file[entry.Value is int ? "ints" : entry.Value is float ? "floats" : "strings"][entry.Key] = entry.Value;
			string folder = System.IO.Path.GetDirectoryName(FilePath);
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

		// A key stored with another type reads as the default, as in the engine.
		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
	}
}
