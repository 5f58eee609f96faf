// Stand-in for the engine's LayoutElement (UnityEngine.UI): the sizes a layout group gives its element
// (state only).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		[SerializeField] private float m_MinHeight = -1f;

		public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
	}
}
