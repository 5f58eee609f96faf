// Stand-in for the engine's Mask (UnityEngine.UI): clips the graphics below it to its own graphic; keeps
// whether the mask graphic itself is shown. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
		[SerializeField] private bool m_ShowMaskGraphic = true;

		public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
	}
}
