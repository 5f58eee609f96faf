// Stand-in for the engine's ScrollRect (UnityEngine.UI): a viewport over a larger content. The normalized
// positions are where the content stands in the viewport (0 = left/bottom, 1 = right/top) and setting them
// moves the content; dragging moves the content by the pointer's delta on the enabled axes. A change raises
// onValueChanged. No inertia or elastic movement.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private bool m_Vertical = true;
		[SerializeField] private RectTransform m_Viewport;
		[SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		// Kept for an axis on which the content does not exceed the viewport (nothing to move then).
		private Vector2 m_Normalized = new Vector2(0f, 1f);

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		private RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

		// The content's rect corners in the viewport's local space.
		private bool ContentBounds(out Vector2 min, out Vector2 max, out Rect view)
		{
			min = max = Vector2.zero;
			view = new Rect();
			var vr = viewRect;
			if (m_Content == null || vr == null) return false;
			view = vr.rect;
			var r = m_Content.rect;
			Vector3 a = vr.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)));
			Vector3 b = vr.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMax, r.yMax, 0f)));
			min = new Vector2(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y));
			max = new Vector2(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
			return true;
		}

		private float GetNormalized(int axis)
		{
			Vector2 min, max;
			Rect view;
			if (!ContentBounds(out min, out max, out view)) return m_Normalized[axis];
			float hidden = (max[axis] - min[axis]) - view.size[axis];
			if (hidden <= 0f) return m_Normalized[axis];
			return (view.min[axis] - min[axis]) / hidden;
		}

		private void SetNormalized(float value, int axis)
		{
			float before = GetNormalized(axis);
			m_Normalized[axis] = value;
			Vector2 min, max;
			Rect view;
			if (ContentBounds(out min, out max, out view))
			{
				float hidden = (max[axis] - min[axis]) - view.size[axis];
				if (hidden > 0f)
				{
					float shift = (view.min[axis] - value * hidden) - min[axis];
					var p = m_Content.localPosition;
					p[axis] += shift;
					m_Content.localPosition = p;
				}
			}
			if (GetNormalized(axis) != before) m_OnValueChanged.Invoke(normalizedPosition);
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
			set
			{
				SetNormalized(value.x, 0);
				SetNormalized(value.y, 1);
			}
		}

		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }

		public virtual void OnBeginDrag(PointerEventData eventData) { }

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			var d = eventData.delta;
			if (!m_Horizontal) d.x = 0f;
			if (!m_Vertical) d.y = 0f;
			if (d == Vector2.zero) return;
			m_Content.localPosition += new Vector3(d.x, d.y, 0f);
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
