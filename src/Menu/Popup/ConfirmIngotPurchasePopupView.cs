/*
 * Holds the purchase and close buttons and the RectTransform the cost board is placed under,
 * exposing them read-only to ConfirmIngotPurchasePopupPresenter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
	public class ConfirmIngotPurchasePopupView : MonoBehaviour
	{
		public Button PurchaseButton { get { return this.purchaseButton; } }

		public Button CloseButton { get { return this.closeButton; } }

		public RectTransform CostBoardBase { get { return this.costBoardBase; } }
		
		[SerializeField]
		private Button purchaseButton = default(Button);

		[SerializeField]
		private Button closeButton = default(Button);

		[SerializeField]
		private RectTransform costBoardBase = default(RectTransform);
	}
}
