// Stand-in for the engine's Scrollbar (UnityEngine.UI): a 0..1 value and a 0..1 handle size; a changed value
// raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] private float m_Value;
		[SerializeField] private float m_Size = 0.2f;
		[SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (m_Value == v) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}

		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
	}
}
