// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not rebuilt): typed keys kept in PlayerPrefs.json in the data
// folder (Application.persistentDataPath), read when first needed or when the folder changes, written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		static string loadedPath;
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static Dictionary<string, object> Prefs {
			get {
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (path != loadedPath) { loadedPath = path; values = Load(path); }
				return values;
			}
		}
		static Dictionary<string, object> Load(string path) {
			var d = new Dictionary<string, object>();
			if (!File.Exists(path)) return d;
			try {
				using var doc = JsonDocument.Parse(File.ReadAllText(path));
				foreach (var section in doc.RootElement.EnumerateObject())
					foreach (var p in section.Value.EnumerateObject())
						d[p.Name] = section.Name == "int" ? p.Value.GetInt32() : section.Name == "float" ? p.Value.GetSingle() : (object)p.Value.GetString();
			} catch (System.Exception e) {
				Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message);
			}
			return d;
		}

		static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		/// <summary>
		/// Writes the whole file on every Set; Unity keeps changes in memory until Save is called
		/// or the application quits.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void Save() {
			var prefs = Prefs;
			using var file = File.Create(loadedPath);
			using var w = new Utf8JsonWriter(file, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
			w.WriteStartObject();
			foreach (var section in new[] { "int", "float", "string" }) {
				w.WriteStartObject(section);
				foreach (var kv in prefs) {
					if (kv.Value is int i && section == "int") w.WriteNumber(kv.Key, i);
					else if (kv.Value is float f && section == "float") w.WriteNumber(kv.Key, f);
					else if (kv.Value is string s && section == "string") w.WriteString(kv.Key, s);
				}
				w.WriteEndObject();
			}
			w.WriteEndObject();
		}
	}
}
