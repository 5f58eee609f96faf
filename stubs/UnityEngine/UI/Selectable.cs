// Stand-in for the engine's Selectable (UnityEngine.UI): base of the controls; keeps interactable, the target
// graphic (the Graphic on the same GameObject when none is set) and the sprite state. IsInteractable also
// honours the CanvasGroups above it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;
		[SerializeField] private SpriteState m_SpriteState;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		public Graphic targetGraphic
		{
			get
			{
				if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
				return m_TargetGraphic;
			}
			set { m_TargetGraphic = value; }
		}

		public Image image { get { return targetGraphic as Image; } set { m_TargetGraphic = value; } }

		public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }

		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (var g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) stop = true;
				}
				if (stop) break;
			}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}
}
