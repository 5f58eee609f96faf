// Stand-in for the engine's serialization rules (UnityEngine, internal): which fields the engine stores
// (public or [SerializeField], not static/readonly/[NonSerialized], of a type it can store). Used by
// Instantiate, scene loading and JsonUtility.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class SerializationRules
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly HashSet<Type> s_Roots = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(ValueType) };

		// serialized fields of a type, base classes first
		internal static FieldInfo[] Fields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out var r)) return r;
				var chain = new List<Type>();
				for (var t = type; t != null && !s_Roots.Contains(t); t = t.BaseType) chain.Insert(0, t);
				var list = new List<FieldInfo>();
				foreach (var t in chain)
					foreach (var f in t.GetFields(Flags))
					{
						if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						if (!IsSerializable(f.FieldType, 0)) continue;
						list.Add(f);
					}
				return s_Fields[type] = list.ToArray();
			}
		}

		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null; }

		internal static bool IsSerializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && depth == 0 && IsSerializable(t.GetElementType(), 1);
			if (IsList(t)) return depth == 0 && IsSerializable(t.GetGenericArguments()[0], 1);
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			if (t.IsAbstract) return false;
			return t.GetCustomAttribute<SerializableAttribute>(false) != null;
		}

		// a serializable class or struct whose own fields are stored (not a primitive, string, engine object or collection)
		internal static bool IsPlainData(Type t)
		{
			return !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && ElementType(t) == null;
		}
	}
}
