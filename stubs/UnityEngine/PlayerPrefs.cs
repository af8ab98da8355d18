// Stand-in for the Unity engine's PlayerPrefs: int and string values in a JSON file, written through on every Set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		static string s_filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
		static Dictionary<string, object> s_values;

		// The file the values persist to; setting it reloads from the new file (missing file = empty).
		public static string filePath
		{
			get { return s_filePath; }
			set { s_filePath = value; s_values = null; }
		}

		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (File.Exists(s_filePath))
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(s_filePath)))
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
							s_values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
				return s_values;
			}
		}

		static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_filePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(s_filePath, JsonSerializer.Serialize(s_values, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
