// Stand-in for the engine's Instantiate (UnityEngine, internal): copies a GameObject hierarchy (or the one a
// component is on, or a ScriptableObject/asset); serialized fields are copied, and references to objects
// inside the copied hierarchy are re-pointed to their copies. Awake/OnEnable run on the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_StateFields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				if (original is ScriptableObject so)
				{
					var map0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
					var copy = ScriptableObject.CreateInstance(so.GetType(), c => { map0[so] = c; CopyFields(so, c, map0, 0); });
					copy.name = so.name + "(Clone)";
					return copy;
				}
				return original.CloneAsset();
			}

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = CloneTree(srcGo, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
			root.m_Name = srcGo.name + "(Clone)";
			bool active = srcGo.m_ActiveSelf;
			root.m_ActiveSelf = false;
			if (parent != null) root.m_Transform.SetParent(parent, worldPositionStays);
			if (position.HasValue) root.m_Transform.position = position.Value;
			if (rotation.HasValue) root.m_Transform.rotation = rotation.Value;
			if (active) root.SetActive(true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name, false);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.m_IsBlank = src.m_IsBlank;
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.isStatic = src.isStatic;
			map[src] = dst;
			var st = src.m_Transform;
			var dt = st is RectTransform ? dst.MakeRectTransform() : dst.m_Transform;
			map[st] = dt;
			pairs.Add(new KeyValuePair<Component, Component>(st, dt));
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var dc = dst.NewComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)dc).m_EnabledSelf = b.m_EnabledSelf;
				map[c] = dc;
				pairs.Add(new KeyValuePair<Component, Component>(c, dc));
			}
			foreach (var child in st.m_Children)
			{
				var dchild = CloneTree(child.m_GameObject, map, pairs);
				dchild.m_Transform.m_Parent = dt;
				dt.m_Children.Add(dchild.m_Transform);
			}
			return dst;
		}

		// engine stand-in types keep their state in ordinary fields: copy those of plain kinds
		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

		static FieldInfo[] FieldsToCopy(Type type)
		{
			if (!IsEngineType(type)) return SerializationRules.Fields(type);
			lock (s_StateFields)
			{
				if (s_StateFields.TryGetValue(type, out var r)) return r;
				var list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(AllInstance))
						if (!f.IsInitOnly && !f.IsLiteral && IsState(f.FieldType, 0) && !(t == typeof(Transform) && f.Name == "m_Parent")) list.Add(f);
				return s_StateFields[type] = list.ToArray();
			}
		}

		static bool IsState(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System");
			var e = SerializationRules.ElementType(t);
			return e != null && depth == 0 && IsState(e, 1);
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (var f in FieldsToCopy(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			// A UnityEvent field on the copy starts empty here; Unity's Instantiate copies the
			// event's persistent (Inspector-set) listeners.
			if (value is UnityEventBase) return Activator.CreateInstance(t, true);
			if (t.IsArray)
			{
				var a = (Array)value;
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			if (SerializationRules.IsList(t))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)value) r.Add(CopyValue(e, map, depth));
				return r;
			}
			if (depth >= 10) return t.IsValueType ? value : null;
			if (t.IsValueType)
			{
				if (IsEngineType(t)) return value;
				CopyFields(value, value, map, depth + 1);   // value is a fresh box
				return value;
			}
			object copy;
			try { copy = Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
			CopyFields(value, copy, map, depth + 1);
			return copy;
		}
	}
}
