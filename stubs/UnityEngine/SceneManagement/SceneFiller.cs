// Stand-in for what a scene file gives a scene's objects (UnityEngine.SceneManagement, internal): each
// serialized field of an engine-object type gets a blank object of its declared type (a component on a new
// child GameObject, a new child GameObject, a blank asset or ScriptableObject; fields named like "...prefab..."
// get a prefab outside the scene), recursively with a depth bound and no cycles; arrays and lists stay empty.
// Such blank objects also give, blank, any component that the game asks of them (see GameObject.Blank).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.SceneManagement
{
	internal static class SceneFiller
	{
		const int MaxDepth = 8;
		const int MaxObjects = 20000;
		[ThreadStatic] static int s_Count;

		internal static void Fill(Component root)
		{
			s_Count = 0;
			var path = new HashSet<Type> { root.GetType() };
			Fill(root, 1, path, root.m_GameObject, root.m_GameObject.m_IsAsset);
		}

		// an asset read from its data file: the engine objects it refers to, which a data file can't hold
		internal static void Fill(ScriptableObject asset)
		{
			s_Count = 0;
			Fill(asset, 1, new HashSet<Type> { asset.GetType() }, null, true);
		}

		static void Fill(object target, int depth, HashSet<Type> path, GameObject owner, bool asset)
		{
			foreach (var f in SerializationRules.Fields(target.GetType()))
			{
				var ft = f.FieldType;
				var v = f.GetValue(target);
				if (typeof(Object).IsAssignableFrom(ft))
				{
					if (v is Object o && o) continue;
					var made = Create(ft, f.Name, depth, path, owner, asset || f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0);
					if (made != null) f.SetValue(target, made);
				}
				else if (v != null && !SerializationRules.IsPlainData(ft)) continue;
				else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				else if (SerializationRules.IsList(ft)) f.SetValue(target, Activator.CreateInstance(ft));
				else if (SerializationRules.IsPlainData(ft) && depth < MaxDepth && !path.Contains(ft))
				{
					if (v == null)
					{
						try { v = Activator.CreateInstance(ft, true); }
						catch (MissingMethodException) { v = RuntimeHelpers.GetUninitializedObject(ft); }
					}
					path.Add(ft);
					Fill(v, depth + 1, path, owner, asset);
					path.Remove(ft);
					f.SetValue(target, v);
				}
			}
		}

		static Object Create(Type ft, string name, int depth, HashSet<Type> path, GameObject owner, bool asset)
		{
			if (depth > MaxDepth || s_Count >= MaxObjects || ft.IsAbstract) return null;
			if (ft == typeof(GameObject)) { s_Count++; return NewChild(name, owner, asset); }
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (path.Contains(ft) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) return null;
				s_Count++;
				var go = NewChild(name, owner, asset);
				Component c = ft == typeof(Transform) ? go.m_Transform : go.AddComponent(ft);
				if (c == null) return null;
				path.Add(ft);
				Fill(c, depth + 1, path, go, asset);
				path.Remove(ft);
				return c;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(ft))
			{
				if (path.Contains(ft)) return null;
				s_Count++;
				return ScriptableObject.CreateInstance(ft, so =>
				{
					so.m_Name = name;
					path.Add(ft);
					Fill(so, depth + 1, path, null, true);
					path.Remove(ft);
				});
			}
			s_Count++;
			return Resources.Placeholder(ft, name);
		}

		// scene-made objects carry a RectTransform: UI code finds one where the scene had it, and without UI
		// parents it acts as a plain Transform
		internal static GameObject NewObject(string name, bool asset)
		{
			var go = new GameObject(name, asset);
			go.m_IsBlank = true;
			go.MakeRectTransform();
			return go;
		}

		// objects that a scene's data made (SceneManager.NewSceneObject) go under the object whose serialized field
		// holds them (itself, in an array or list, or in a row of plain data), in the scene or in a prefab it refers
		// to, as the scene's file places them; one that nothing holds stays a root of the scene
		internal static void Place(List<GameObject> made, GameObject[] scene)
		{
			var holders = new Dictionary<GameObject, GameObject>();
			var walked = new HashSet<GameObject>();
			var queue = new Queue<GameObject>(scene);
			var set = new HashSet<GameObject>(made);
			while (queue.Count > 0)
			{
				var go = queue.Dequeue();
				if (walked.Add(go)) foreach (var c in go.m_Components.ToArray()) Holds(c, 1, go, set, holders, walked, queue);
			}
			foreach (var go in made)
				if (go && go.m_Transform.m_Parent == null && holders.TryGetValue(go, out var holder) && !holder.m_Transform.IsChildOf(go.m_Transform))
					go.m_Transform.SetParent(holder.m_Transform, false);
		}

		static void Holds(object target, int depth, GameObject owner, HashSet<GameObject> made, Dictionary<GameObject, GameObject> holders, HashSet<GameObject> walked, Queue<GameObject> queue)
		{
			foreach (var f in SerializationRules.Fields(target.GetType()))
			{
				var v = f.GetValue(target);
				foreach (var e in v is System.Collections.IList list ? list : new[] { v })
				{
					var go = e is Component c && c ? c.m_GameObject : e is GameObject g && g ? g : null;
					if (go == null)
					{
						if (e != null && depth < MaxDepth && SerializationRules.IsPlainData(e.GetType())) Holds(e, depth + 1, owner, made, holders, walked, queue);
						continue;
					}
					if (made.Contains(go) && !holders.ContainsKey(go) && !owner.m_Transform.IsChildOf(go.m_Transform)) holders[go] = owner;
					// a prefab's objects may hold some too
					var root = go.m_Transform;
					while (root.m_Parent != null) root = root.m_Parent;
					if (go.m_IsAsset && !walked.Contains(root.m_GameObject)) foreach (var p in root.m_GameObject.SelfAndDescendants(true)) queue.Enqueue(p);
				}
			}
		}

		static GameObject NewChild(string name, GameObject owner, bool asset)
		{
			if (owner == null || (asset && !owner.m_IsAsset)) return NewObject(name, true);
			var go = NewObject(name, owner.m_IsAsset);
			go.m_Transform.SetParent(owner.m_Transform, false);
			return go;
		}
	}
}
