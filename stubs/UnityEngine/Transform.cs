// Stand-in for the engine's Transform (UnityEngine): parent/children hierarchy with local values and
// world values computed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each transform stores only local values; world position, rotation and scale are computed
	/// through the chain of parents on every read, and writes are converted back into the parent's
	/// space.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public bool hasChanged { get; set; }

		internal virtual Vector3 GetLocalPosition() { return m_LocalPosition; }
		internal virtual void SetLocalPosition(Vector3 v) { m_LocalPosition = v; }

		public Vector3 localPosition { get { return GetLocalPosition(); } set { SetLocalPosition(value); hasChanged = true; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + localPosition;
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			return DivScale(Quaternion.Inverse(m_LocalRotation) * (p - localPosition), m_LocalScale);
		}
		static Vector3 DivScale(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void Rotate(Vector3 eulers) { localRotation = m_LocalRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}

		// ---- hierarchy ----
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: a transform cannot become a child of itself"); return; }
			var go = m_GameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			if (p != null)
			{
				p.m_Children.Add(this);
				SetTreeScene(p.m_GameObject.m_SceneHandle, p.m_GameObject.m_IsAsset);
			}
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = DivScale(ws, ps);
			}
			hasChanged = true;
			if (go.m_IsAsset) return;
			bool nowActive = go.activeInHierarchy;
			if (wasActive != nowActive) { if (nowActive) Lifecycle.ActivateTree(go); else Lifecycle.DeactivateTree(go); }
		}

		internal void SetTreeScene(int handle, bool asset)
		{
			var go = m_GameObject;
			go.m_SceneHandle = handle;
			if (go.m_IsAsset && !asset) { go.m_IsAsset = false; if (!GameObject.s_All.Contains(go)) GameObject.s_All.Add(go); }
			foreach (var c in m_Children) c.SetTreeScene(handle, asset);
		}

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				if (part == "..") { t = t.m_Parent; if (t == null) return null; continue; }
				Transform found = null;
				foreach (var c in t.m_Children) if (c.m_GameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t.m_Parent) if (t == p) return true;
			return false;
		}
		/// <summary>
		/// A root always reports sibling index 0 here, and SetSiblingIndex ignores roots, unlike
		/// Unity, where root objects keep an order among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null) return;
			var list = m_Parent.m_Children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		// used when a plain Transform is replaced by a RectTransform
		internal void TakeOver(Transform old)
		{
			m_LocalRotation = old.m_LocalRotation;
			m_LocalScale = old.m_LocalScale;
			m_Parent = old.m_Parent;
			if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
			SetLocalPosition(old.m_LocalPosition);
			foreach (var c in old.m_Children) { c.m_Parent = this; m_Children.Add(c); }
			old.m_Children.Clear();
			old.m_Parent = null;
		}
	}
}
