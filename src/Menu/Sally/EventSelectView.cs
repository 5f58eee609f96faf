/*
 * Exposes the containers that hold the event carousel's cards and page dots, plus the stamina
 * display.
 */
namespace Marine.Menu.Sally
{
	using UnityEngine;

	public class EventSelectView : MonoBehaviour
	{
		public RectTransform FooterBase { get { return footerBase; } }
		public RectTransform ButtonBase { get { return buttonBase; } }
		public StageStaminaView StaminaView { get { return staminaView; } }
		[SerializeField] RectTransform footerBase;
		[SerializeField] RectTransform buttonBase;
		[SerializeField] StageStaminaView staminaView;
	}
}
