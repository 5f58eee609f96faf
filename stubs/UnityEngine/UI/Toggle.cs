// Stand-in for the engine's Toggle (UnityEngine.UI): an on/off control; setting isOn raises onValueChanged,
// and in a ToggleGroup switching one on switches the others off. A click on an interactable toggle flips it.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		// Not filled by a scene load: a toggle belongs to a group only when one is given.
		private ToggleGroup m_Group;
		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				m_Group = value;
				if (m_Group != null && m_IsOn) m_Group.NotifyToggleOn(this);
			}
		}

		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

		private void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			// The last toggle on in a group that may not be all off stays on.
			if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyTogglesOn(this)) return;
			m_IsOn = value;
			if (value && m_Group != null) m_Group.NotifyToggleOn(this);
			if (sendCallback) m_OnValueChanged.Invoke(m_IsOn);
		}

		private void Flip()
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			Flip();
		}

		public virtual void OnSubmit(BaseEventData eventData) { Flip(); }
	}
}
