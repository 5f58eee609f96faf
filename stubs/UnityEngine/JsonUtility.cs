// Stand-in for the engine's JsonUtility (UnityEngine): the engine's rules (public and [SerializeField] fields
// of [Serializable] types, no properties, arrays and List<T>, no dictionaries, engine objects left out;
// null strings/lists/objects written as empty ones) on top of Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		sealed class Resolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var list = new List<MemberInfo>();
				foreach (var f in SerializationRules.Fields(objectType))
					if (!typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Object).IsAssignableFrom(SerializationRules.ElementType(f.FieldType) ?? typeof(int)))
						list.Add(f);
				return list;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var p = base.CreateProperty(member, memberSerialization);
				var f = (FieldInfo)member;
				p.PropertyName = f.Name;
				p.Readable = p.Writable = true;
				p.ValueProvider = new EmptyForNull(f);
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				var c = base.CreateObjectContract(objectType);
				if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
					c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
				return c;
			}
		}

		// writes "" / [] / {} where the field is null, as the engine does
		sealed class EmptyForNull : IValueProvider
		{
			readonly FieldInfo m_Field;
			public EmptyForNull(FieldInfo f) { m_Field = f; }
			public void SetValue(object target, object value) { m_Field.SetValue(target, value); }
			public object GetValue(object target)
			{
				var v = m_Field.GetValue(target);
				if (v != null) return v;
				var t = m_Field.FieldType;
				if (t == typeof(string)) return "";
				if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
				if (SerializationRules.IsList(t)) return Activator.CreateInstance(t);
				if (SerializationRules.IsPlainData(t) && !t.IsAbstract)
				{
					try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
				}
				return null;
			}
		}

		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
		{
			ContractResolver = new Resolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			MaxDepth = 12,
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var s = new JsonSerializerSettings
			{
				ContractResolver = s_Settings.ContractResolver, ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
				Formatting = prettyPrint ? Formatting.Indented : Formatting.None,
			};
			// A top-level array or list is written here as a JSON array, unlike Unity, which
			// supports only an object at the top level.
			return JsonConvert.SerializeObject(obj, s);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			// A JSON array read into an array or list type is accepted here, unlike Unity, which
			// throws ArgumentException because the top level must be an object.
			try { return JsonConvert.DeserializeObject(json, type, s_Settings); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			try { JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
		}
	}
}
