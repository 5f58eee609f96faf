// Stand-in for the engine's GraphicRaycaster (UnityEngine.UI): finds the graphics of its canvas under a
// pointer; with nothing rendered it does no raycasts and keeps its enabled state.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		[SerializeField] private bool m_IgnoreReversedGraphics = true;

		public bool ignoreReversedGraphics { get { return m_IgnoreReversedGraphics; } set { m_IgnoreReversedGraphics = value; } }
	}
}
