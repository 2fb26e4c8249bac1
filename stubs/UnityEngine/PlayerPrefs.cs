// Stand-in for Unity's engine: PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath and written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		// The file's shape: {"ints": {key: n}, "floats": {key: f}, "strings": {key: s}}; a key lives in one of them.
		internal class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		internal static Store s_Store;

		static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Store Prefs {
			get {
				if (s_Store == null) {
					s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				}
				return s_Store;
			}
		}

		static void Write() {
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(Prefs));
			File.Move(tmp, FilePath, true);
		}

		static void Remove(string key) {
			Prefs.ints.Remove(key);
			Prefs.floats.Remove(key);
			Prefs.strings.Remove(key);
		}

		public static int GetInt(string key) {
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue) {
			int v;
			return Prefs.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Remove(key);
			Prefs.ints[key] = value;
			Write();
		}

		public static float GetFloat(string key) {
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue) {
			float v;
			return Prefs.floats.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value) {
			Remove(key);
			Prefs.floats[key] = value;
			Write();
		}

		public static string GetString(string key) {
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue) {
			string v;
			return Prefs.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) {
			Remove(key);
			Prefs.strings[key] = value;
			Write();
		}

		public static bool HasKey(string key) {
			return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			Remove(key);
			Write();
		}

		public static void DeleteAll() {
			s_Store = new Store();
			Write();
		}

		// Every change is written through already; this writes the same state once more.
		public static void Save() {
			Write();
		}
	}
}
