/*
 * Exposes, read-only, the ship icon anchor, close button and name label that the reward popup
 * presenter fills and listens to.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Tree.Popup
{
	public class TreeRewardPopupView : MonoBehaviour
	{
		[SerializeField]
		private RectTransform shipBase;
		[SerializeField]
		private Button closeButton;
		[SerializeField]
		private Text shipName;

		public RectTransform ShipBase { get { return shipBase; } }
		public Button CloseButton { get { return closeButton; } }
		public Text ShipName { get { return shipName; } }
	}
}
