// Stand-in for the engine's EventSystem (UnityEngine.EventSystems): the scene's event system; keeps the
// current one and the selected GameObject (sending deselect/select to the handlers). No input polling:
// pointer events come from a test calling the handlers or ExecuteEvents.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		GameObject m_CurrentSelected;
		bool m_SelectionGuard;

		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		public bool alreadySelecting { get { return m_SelectionGuard; } }

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard || selected == m_CurrentSelected) return;
			m_SelectionGuard = true;
			var previous = m_CurrentSelected;
			if (previous != null) ExecuteEvents.Execute(previous, pointer, ExecuteEvents.deselectHandler);
			m_CurrentSelected = selected;
			if (selected != null) ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
			m_SelectionGuard = false;
		}

		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }

		protected override void OnEnable()
		{
			base.OnEnable();
			if (current == null) current = this;
		}

		protected override void OnDisable()
		{
			if (ReferenceEquals(current, this)) current = null;
			base.OnDisable();
		}
	}
}
