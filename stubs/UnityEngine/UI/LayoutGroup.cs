// Stand-in for the engine's LayoutGroup (UnityEngine.UI): base of the layout groups; keeps where the children
// are aligned. The stand-in does not move children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
	}
}
