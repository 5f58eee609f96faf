// Stand-in for the engine's Component (UnityEngine): belongs to a GameObject; GetComponent(s) on it,
// its children and its parents.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject s_PendingOwner;
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_EnableCalled, m_Started, m_DestroyCalled;

		public Component() { m_GameObject = s_PendingOwner; s_PendingOwner = null; }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.transform; } }
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		internal override string GetName() { return m_GameObject != null ? m_GameObject.name : m_Name; }
		internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else m_Name = value ?? ""; }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			// Unity refuses this call with the same start of message, but goes on to say the game
			// object should be destroyed instead; this stub's message stops after the object's
			// name.
			if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
			Lifecycle.DestroyComponent(this);
		}
	}
}
