/*
 * Holds the reload and close buttons and the cost board anchor for the PvP refresh confirmation,
 * exposed read-only to ConfirmUseIngotPopupPresenter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
	public class ConfirmUseIngotPopupView : MonoBehaviour
	{
		public Button ReloadButton { get { return this.reloadButton; } }

		public Button CloseButton { get { return this.closeButton; } }

		public RectTransform CostBoardBase { get { return this.costBoardBase; } }

		[SerializeField]
		private Button reloadButton = default(Button);

		[SerializeField]
		private Button closeButton = default(Button);

		[SerializeField]
		private RectTransform costBoardBase = default(RectTransform);
	}
}
