// Stand-in for the engine's Resources (UnityEngine): Load reads Resources/<path>.json beside the running
// assembly into a new ScriptableObject of the asked type (of the class its data names in "m_Script" when the
// asked type is abstract; the assets it holds as nested objects of the same
// form, the other engine objects it refers to blank, as a scene's are; art its data names, nested too, blank), Resources/<path>.* into a TextAsset; art that is
// not there comes back as a blank placeholder, a prefab (a GameObject or a component) as a blank prefab
// filled as a scene fills its roots, anything else missing as null. Loaded assets are cached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			path = path.Replace('\\', '/').Trim('/');
			var key = (path, systemTypeInstance);
			if (s_Cache.TryGetValue(key, out var cached) && cached) return cached;
			var o = LoadUncached(path, systemTypeInstance);
			if (o != null) s_Cache[key] = o;
			return o;
		}

		static Object LoadUncached(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			string name = Path.GetFileName(path);
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (!File.Exists(file + ".json")) return null;
				var json = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file + ".json"));
				// asked for by an abstract type, the asset is of the class its data names ("m_Script"), as an asset file names its script
				if (type.IsAbstract) type = ScriptType(type, (string)json["m_Script"]);
				return type == null ? null : ReadAsset(type, name, json);
			}
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				var found = FindFile(path);
				if (found == null) return null;
				return new TextAsset(File.ReadAllBytes(found)) { name = name };
			}
			if (IsArt(type)) return Placeholder(type, name);
			if (type == typeof(GameObject)) return SceneManagement.SceneFiller.NewObject(name, true);
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				var prefab = SceneManagement.SceneFiller.NewObject(name, true);
				var c = type == typeof(Transform) ? prefab.transform : prefab.AddComponent(type);
				SceneManagement.SceneFiller.Fill(c);
				return c;
			}
			return null;
		}

		// an asset from its data: its serialized fields, and the assets it holds (a field or array of a
		// ScriptableObject type) as nested objects of the same form
		static ScriptableObject ReadAsset(Type type, string name, Newtonsoft.Json.Linq.JObject json)
		{
			return ScriptableObject.CreateInstance(type, so =>
			{
				so.m_Name = name;
				JsonUtility.FromJsonOverwrite(json.ToString(), so);
				foreach (var f in SerializationRules.Fields(type))
				{
					var et = SerializationRules.ElementType(f.FieldType);
					var t = et ?? f.FieldType;
					// a list of art that the data names (one entry an item) gives that many blank placeholders
					bool art = et != null && IsArt(et) && json[f.Name] is Newtonsoft.Json.Linq.JArray;
					if (!art && (!typeof(ScriptableObject).IsAssignableFrom(t) || t.IsAbstract || json[f.Name] == null)) continue;
					if (et == null) { f.SetValue(so, ReadAsset(t, f.Name, (Newtonsoft.Json.Linq.JObject)json[f.Name])); continue; }
					var items = json[f.Name].Select(j => art ? Placeholder(t, f.Name)
						: j.Type == Newtonsoft.Json.Linq.JTokenType.Object ? ReadAsset(t, f.Name, (Newtonsoft.Json.Linq.JObject)j) : null).ToArray();
					var array = Array.CreateInstance(t, items.Length);
					for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
					f.SetValue(so, f.FieldType.IsArray ? array : Activator.CreateInstance(f.FieldType, array));
				}
				foreach (var f in SerializationRules.Fields(type))
					if (SerializationRules.IsPlainData(SerializationRules.ElementType(f.FieldType) ?? f.FieldType)) f.SetValue(so, NestedArt(f.GetValue(so), f.FieldType, json[f.Name]));
				SceneManagement.SceneFiller.Fill(so);
			});
		}

		// inside the asset's plain data (a struct, a list of them), art that the data names (an item, a list of
		// items) gives blank placeholders too
		static object NestedArt(object value, Type type, Newtonsoft.Json.Linq.JToken json)
		{
			if (value == null || json == null) return value;
			if (SerializationRules.ElementType(type) != null && json is Newtonsoft.Json.Linq.JArray items)
			{
				var list = (System.Collections.IList)value;
				for (int i = 0; i < list.Count && i < items.Count; i++) list[i] = NestedArt(list[i], SerializationRules.ElementType(type), items[i]);
			}
			else if (SerializationRules.IsPlainData(type) && json is Newtonsoft.Json.Linq.JObject)
				foreach (var f in SerializationRules.Fields(type))
				{
					var j = json[f.Name];
					var et = SerializationRules.ElementType(f.FieldType);
					if (j == null) continue;
					if (IsArt(f.FieldType)) f.SetValue(value, Placeholder(f.FieldType, f.Name));
					else if (et != null && IsArt(et) && j is Newtonsoft.Json.Linq.JArray)
					{
						var arts = Array.CreateInstance(et, j.Count());
						for (int i = 0; i < arts.Length; i++) arts.SetValue(Placeholder(et, f.Name), i);
						f.SetValue(value, f.FieldType.IsArray ? arts : Activator.CreateInstance(f.FieldType, arts));
					}
					else f.SetValue(value, NestedArt(f.GetValue(value), f.FieldType, j));
				}
			return value;
		}

		static Type ScriptType(Type asked, string script)
		{
			var t = script == null ? null : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).FirstOrDefault(x => x != null);
			return t != null && asked.IsAssignableFrom(t) && !t.IsAbstract ? t : null;
		}

		static string FindFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string n = Path.GetFileName(path);
			return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == n).OrderBy(f => f).FirstOrDefault();
		}

		// an engine asset type (texture, sprite, audio clip, font, material, mesh, animation clip, ...)
		static bool IsArt(Type t)
		{
			return t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(GameObject)
				&& t != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
		}

		// a blank object of an asset type (art that the project lacks)
		internal static Object Placeholder(Type t, string name)
		{
			if (t.IsAbstract || !typeof(Object).IsAssignableFrom(t)) return null;
			Object o;
			try { o = (Object)Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return null; }
			o.m_Name = name ?? "";
			return o;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest();
			EngineLoop.s_Pollers.Add(() => { r.m_Asset = Load(path, type); r.Complete(); return true; });
			return r;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			EngineLoop.s_Pollers.Add(() => { op.Complete(); return true; });
			return op;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}
}
