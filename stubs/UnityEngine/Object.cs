// Stand-in for the engine's Object (UnityEngine): base of every engine object; name, instance id,
// "== null" once destroyed, Destroy (at the end of the frame), Instantiate (deep copy), Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal static int s_nextId;
		internal int m_InstanceID = System.Threading.Interlocked.Increment(ref s_nextId);
		internal bool m_Destroyed;
		internal string m_Name = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? ""; }

		internal bool IsAlive { get { return !m_Destroyed; } }

		static bool IsNull(Object o) { return o is null || o.m_Destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && m_Destroyed;
		}
		public override int GetHashCode() { return m_InstanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, so any live object is marked destroyed at once.
		/// The engine refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}
		internal virtual void DestroyNow() { m_Destroyed = true; }

		// Instantiate of an asset (texture, material, ...): a copy with its own id; types with inner
		// collections copy them in AfterClone
		internal Object CloneAsset()
		{
			var c = (Object)MemberwiseClone();
			c.m_InstanceID = System.Threading.Interlocked.Increment(ref s_nextId);
			c.m_Name = m_Name + "(Clone)";
			c.AfterClone();
			return c;
		}
		internal virtual void AfterClone() { }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			SceneManagement.SceneManager.MoveToDontDestroy(go);
		}

		// ---- instantiate ----
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, position, rotation); }

		// ---- find ----
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindAll(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindAll(typeof(T)).Cast<T>().ToArray(); }

		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (var go in GameObject.s_All.ToArray())
					if (go.IsAlive && go.activeInHierarchy) yield return go;
				yield break;
			}
			if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
			{
				foreach (var go in GameObject.s_All.ToArray())
				{
					if (!go.IsAlive || !go.activeInHierarchy) continue;
					foreach (var c in go.m_Components.ToArray())
						if (c.IsAlive && type.IsInstanceOfType(c)) yield return c;
				}
				if (!type.IsInterface) yield break;
			}
			foreach (var so in ScriptableObject.s_All.ToArray())
				if (so.IsAlive && type.IsInstanceOfType(so)) yield return so;
		}
	}
}
