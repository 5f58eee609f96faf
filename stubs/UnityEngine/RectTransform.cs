// Stand-in for the engine's RectTransform (UnityEngine): anchors, pivot, anchoredPosition and sizeDelta;
// rect and localPosition computed from them and the parent's rect, as the layout rules go.

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchoredPosition, m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 offsetMin
		{
			get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				var d = value - offsetMin;
				m_SizeDelta -= d;
				m_AnchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				var d = value - offsetMax;
				m_SizeDelta += d;
				m_AnchoredPosition += Vector2.Scale(d, m_Pivot);
			}
		}

		Rect ParentRect { get { return m_Parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }

		public Rect rect
		{
			get
			{
				var pr = ParentRect;
				var size = Vector2.Scale(pr.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		// the point in the parent's rect that anchoredPosition is measured from
		Vector2 AnchorReference
		{
			get
			{
				var pr = ParentRect;
				var a = new Vector2(Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
				return pr.min + Vector2.Scale(pr.size, a);
			}
		}

		internal override Vector3 GetLocalPosition()
		{
			var p = AnchorReference + m_AnchoredPosition;
			return new Vector3(p.x, p.y, m_LocalPosition.z);
		}
		internal override void SetLocalPosition(Vector3 v)
		{
			m_AnchoredPosition = new Vector2(v.x, v.y) - AnchorReference;
			m_LocalPosition = v;
		}
	}
}
