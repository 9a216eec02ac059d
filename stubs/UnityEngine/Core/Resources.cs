// Stand-in for UnityEngine.Resources and PlayerPrefs (Unity is not available here). Resources.Load gives an asset the
// host registered under the path, else a text file of the Resources folder beside the program as a TextAsset.
// PlayerPrefs are kept in one file in Application.persistentDataPath, written on Save and read at start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static partial class Resources
	{
		/// <summary>The folder of text resources; by default "Resources" beside the program.</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			var asset = Engine.FindResource(path);
			if (asset != null) return asset;
			var dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static partial class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		internal static void Reload() { values = null; }
		static Dictionary<string, JsonElement> data
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}
		static void set(string key, object v) => data[key] = JsonSerializer.SerializeToElement(v);

		public static void SetInt(string key, int value) => set(key, value);
		public static void SetFloat(string key, float value) => set(key, value);
		public static void SetString(string key, string value) => set(key, value);
		public static int GetInt(string key, int defaultValue = 0) =>
			data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) =>
			data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
		public static string GetString(string key, string defaultValue = "") =>
			data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		public static bool HasKey(string key) => data.ContainsKey(key);
		public static void DeleteAll() => data.Clear();
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
