// Stand-in for the engine's script lifecycle (UnityEngine, internal): finds the magic methods (Awake,
// OnEnable, Start, Update, ...) by reflection and calls them as objects are added, activated, enabled,
// disabled and destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> s_Magic = new Dictionary<(Type, string), MethodInfo>();

		internal static readonly List<Component> s_Awoken = new List<Component>();       // for Update/LateUpdate
		internal static readonly List<Component> s_PendingStart = new List<Component>();

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) return m;
			return null;
		}

		internal static MethodInfo Magic(Type type, string name)
		{
			lock (s_Magic)
			{
				if (!s_Magic.TryGetValue((type, name), out var m)) s_Magic[(type, name)] = m = FindMethod(type, name, 0);
				return m;
			}
		}

		internal static object Call(Object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); return null; }
		}

		internal static object CallMagic(Object target, string name)
		{
			var m = Magic(target.GetType(), name);
			return m == null ? null : Call(target, m, null);
		}

		internal static IEnumerable<Type> SafeTypes(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		static bool IsEnabled(Component c) { return !(c is Behaviour b) || b.m_EnabledSelf; }

		internal static void Added(Component c)
		{
			if (!c.m_GameObject.IsLive) return;
			Awake(c);
			if (IsEnabled(c) && !c.m_Destroyed && c.m_GameObject.IsLive) Enable(c);
		}

		static void Awake(Component c)
		{
			c.m_Awoken = true;
			s_Awoken.Add(c);
			s_PendingStart.Add(c);
			CallMagic(c, "Awake");
		}
		static void Enable(Component c) { c.m_EnableCalled = true; CallMagic(c, "OnEnable"); }
		static void Disable(Component c) { c.m_EnableCalled = false; CallMagic(c, "OnDisable"); }

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_Destroyed || !b.m_Awoken || !b.m_GameObject.IsLive) return;
			if (b.m_EnabledSelf && !b.m_EnableCalled) Enable(b);
			else if (!b.m_EnabledSelf && b.m_EnableCalled) Disable(b);
		}

		internal static void ActivateTree(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
			{
				if (!go.IsLive) return;
				if (c.m_Destroyed) continue;
				if (!c.m_Awoken) Awake(c);
				if (IsEnabled(c) && !c.m_EnableCalled && !c.m_Destroyed && go.IsLive) Enable(c);
			}
			foreach (var child in go.m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf && go.IsLive) ActivateTree(child.m_GameObject);
		}

		internal static void DeactivateTree(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
			{
				if (c.m_EnableCalled) Disable(c);
				if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
			}
			foreach (var child in go.m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf) DeactivateTree(child.m_GameObject);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.m_EnableCalled) Disable(c);
			if (c.m_Awoken && !c.m_DestroyCalled) { c.m_DestroyCalled = true; CallMagic(c, "OnDestroy"); }
			if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
			c.m_Destroyed = true;
			c.m_GameObject?.m_Components.Remove(c);
		}

		internal static void DestroyGameObject(GameObject go)
		{
			var all = go.SelfAndDescendants(true).ToList();
			if (go.IsLive)
				foreach (var g in all) foreach (var c in g.m_Components.ToArray()) if (c.m_EnableCalled) Disable(c);
			foreach (var g in all)
				foreach (var c in g.m_Components.ToArray())
				{
					if (c.m_Awoken && !c.m_DestroyCalled) { c.m_DestroyCalled = true; CallMagic(c, "OnDestroy"); }
					if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
				}
			foreach (var g in all)
			{
				foreach (var c in g.m_Components) c.m_Destroyed = true;
				g.m_Destroyed = true;
				GameObject.s_All.Remove(g);
			}
			go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
		}

		// Start for every awoken component that is active and enabled and has not started yet
		internal static void RunStarts()
		{
			for (int round = 0; round < 10 && s_PendingStart.Count > 0; round++)
			{
				bool any = false;
				foreach (var c in s_PendingStart.ToArray())
				{
					if (c.m_Destroyed) { s_PendingStart.Remove(c); continue; }
					if (c.m_Started || !c.m_GameObject.IsLive || !IsEnabled(c)) continue;
					c.m_Started = true;
					s_PendingStart.Remove(c);
					any = true;
					var r = CallMagic(c, "Start");
					if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb && !mb.m_Destroyed) mb.StartCoroutine(e);
				}
				if (!any) break;
			}
		}

		internal static void RunUpdates(string method)
		{
			s_Awoken.RemoveAll(c => c.m_Destroyed);
			foreach (var c in s_Awoken.ToArray())
			{
				if (c.m_Destroyed || !c.m_Started || !IsEnabled(c) || !c.m_GameObject.IsLive) continue;
				var m = Magic(c.GetType(), method);
				if (m != null) Call(c, m, null);
			}
		}

		// OnApplicationPause(bool) / OnApplicationFocus(bool) / OnApplicationQuit() on every live script
		internal static void Broadcast(string method, object arg)
		{
			foreach (var c in s_Awoken.ToArray())
			{
				if (c.m_Destroyed || !c.m_GameObject.IsLive) continue;
				var m = FindMethod(c.GetType(), method, arg == null ? 0 : 1);
				if (m != null) Call(c, m, arg == null ? null : new[] { arg });
			}
		}
	}
}
