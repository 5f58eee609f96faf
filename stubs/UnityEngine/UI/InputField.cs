// Stand-in for the engine's InputField (UnityEngine.UI): an editable text; a changed text raises
// onValueChanged; ActivateInputField starts editing (isFocused), DeactivateInputField (or losing the
// selection) ends it and raises onEndEdit with the text. There is no keyboard: a test sets text.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler, IDeselectHandler
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = "";
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		private bool m_Focused;

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public string text
		{
			get { return m_Text; }
			set
			{
				var v = value ?? "";
				if (m_Text == v) return;
				m_Text = v;
				m_OnValueChanged.Invoke(m_Text);
			}
		}

		public bool isFocused { get { return m_Focused; } }

		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_Focused = true;
		}

		public void DeactivateInputField()
		{
			if (!m_Focused) return;
			m_Focused = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			ActivateInputField();
		}

		public virtual void OnDeselect(BaseEventData eventData) { DeactivateInputField(); }

		protected override void OnDisable()
		{
			DeactivateInputField();
			base.OnDisable();
		}
	}
}
