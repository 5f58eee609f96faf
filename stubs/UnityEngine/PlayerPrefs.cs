// Stand-in for the engine's PlayerPrefs (UnityEngine): key/value pairs kept in
// <Application.persistentDataPath>/PlayerPrefs.json, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JToken> s_Values;
		static string s_LoadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JToken> Values
		{
			get
			{
				string path = FilePath;
				if (s_Values == null || s_LoadedFrom != path)
				{
					s_LoadedFrom = path;
					s_Values = File.Exists(path)
						? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) ?? new Dictionary<string, JToken>()
						: new Dictionary<string, JToken>();
				}
				return s_Values;
			}
		}

		/// <summary>
		/// Every set rewrites the whole file at once, where Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, JToken value) { Values[key] = value; Save(); }

		public static void SetInt(string key, int value) { Set(key, new JValue(value)); }
		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, new JValue(value ?? "")); }
		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out var v) && v.Type == JTokenType.String ? (string)v : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}
	}
}
