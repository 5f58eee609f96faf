// Stand-in for the engine's GameObject (UnityEngine): holds components and a Transform; active state,
// tag, layer, scene; AddComponent runs Awake/OnEnable; Find by name or path.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_All = new List<GameObject>();

		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;          // a prefab or asset: outside every scene, no lifecycle
		internal bool m_IsBlank;          // stands for an object of a scene or prefab file that is not here
		internal int m_SceneHandle;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			m_Name = name ?? "";
			m_IsAsset = asset;
			Component.s_PendingOwner = this;
			m_Transform = new Transform();
			m_Components.Add(m_Transform);
			if (!asset)
			{
				m_SceneHandle = SceneManager.s_ActiveHandle;
				s_All.Add(this);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public string tag { get { return m_Tag; } set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (var t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		// active, in a scene (not an asset) and alive: components get their lifecycle calls
		internal bool IsLive { get { return !m_IsAsset && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (m_IsAsset) return;
			bool now = activeInHierarchy;
			if (was == now) return;
			if (now) Lifecycle.ActivateTree(this); else Lifecycle.DeactivateTree(this);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (m_Destroyed) return null;
			if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent: cannot add " + componentType);
				return null;
			}
			if (componentType == typeof(Transform)) return m_Transform;
			if (componentType == typeof(RectTransform)) return MakeRectTransform();
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(req.m_Type0);
			var c = NewComponent(componentType);
			Lifecycle.Added(c);
			return c;
		}

		// creates and attaches a component without any lifecycle call
		internal Component NewComponent(Type componentType)
		{
			Component.s_PendingOwner = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(componentType, true); }
			catch (System.Reflection.TargetInvocationException e) { throw e.InnerException ?? e; }
			finally { Component.s_PendingOwner = null; }
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		internal RectTransform MakeRectTransform()
		{
			if (m_Transform is RectTransform rt) return rt;
			var old = m_Transform;
			Component.s_PendingOwner = this;
			rt = new RectTransform();
			rt.m_GameObject = this;
			rt.TakeOver(old);
			m_Components[m_Components.IndexOf(old)] = rt;
			m_Transform = rt;
			old.m_Destroyed = true;
			return rt;
		}

		public T GetComponent<T>()
		{
			var found = Find<T>();
			return found != null ? found : (T)(object)Blank(typeof(T));
		}
		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (type.IsInstanceOfType(c) && c.IsAlive) return c;
			return Blank(type);
		}
		internal T Find<T>()
		{
			foreach (var c in m_Components) if (c is T t && c.IsAlive) return t;
			return default(T);
		}
		// a blank object stands for one that a scene or prefab file gives: a component that the game's code
		// asks of it was there in the file, so it is added blank (filled as the scene fills its objects)
		Component Blank(Type type)
		{
			if (!m_IsBlank || m_Destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
			if (type == typeof(Transform) || type == typeof(RectTransform)) return AddComponent(type);
			// as loaded from the file: its serialized fields are filled before its Awake
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(req.m_Type0);
			var c = NewComponent(type);
			SceneManagement.SceneFiller.Fill(c);
			Lifecycle.Added(c);
			return c;
		}
		public T[] GetComponents<T>() { return m_Components.Where(c => c.IsAlive).OfType<T>().ToArray(); }

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var child in m_Transform.m_Children.ToArray())
				foreach (var g in child.m_GameObject.SelfAndDescendants(includeInactive)) yield return g;
		}
		internal IEnumerable<GameObject> SelfAndAncestors()
		{
			for (var t = m_Transform; t != null; t = t.m_Parent) yield return t.m_GameObject;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (var g in SelfAndDescendants(includeInactive)) { var c = g.Find<T>(); if (c != null) return c; }
			return (T)(object)Blank(typeof(T));
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }
		public T GetComponentInParent<T>()
		{
			foreach (var g in SelfAndAncestors()) { var c = g.Find<T>(); if (c != null) return c; }
			return default(T);
		}

		internal override void DestroyNow() { if (!m_Destroyed) Lifecycle.DestroyGameObject(this); }
	}
}
