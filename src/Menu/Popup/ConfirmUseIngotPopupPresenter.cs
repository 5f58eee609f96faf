/*
 * Confirms spending ingots to refresh the PvP list. Create reads the total ingot balance and the
 * refresh cost and shows them on a cost board. On the reload button it either hands off to the
 * ingot purchase popup when the balance is short, or requests the refresh and, on success, closes
 * the window and runs onComplete.
 */
using System;
using Marine.Menu;
using Marine.Menu.Home;
using Marine.Menu.Popup;
using Marine.Menu.PvP;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
	public class ConfirmUseIngotPopupPresenter : PopupPresenterBase
	{
		[SerializeField]
		private ConfirmUseIngotPopupView view = null;

        [SerializeField]
        private ConfirmIngotPurchasePopupPresenter purchasePrefab = null;

		[SerializeField]
		private CostBoard costBoardPrefab = null;

		public static void Create(ConfirmUseIngotPopupPresenter prefab, Action onComplete)
		{
			var ingot = ItemManager.Instance.GetItemModel(ImportantItem.IngotTotal);
            int requiredQuantity = PvPModelManager.Instance.PvPModel.ListUpdateIngot;

            var popup = Instantiate(prefab);
			popup.Init(ingot, requiredQuantity);

			var window = PopupWindowManager.Open(popup, () =>
			{
				Destroy(popup.gameObject);
				popup = null;
			});
			popup.SetCloseObserver(window.Close);
			popup.SetObserver(() =>
			{
				// When short, this window closes before the purchase popup opens, and onComplete
				// is not called on that path.
				if (ingot.Quantity < requiredQuantity)
				{
					window.Close();
					ConfirmIngotPurchasePopupPresenter.Create(popup.purchasePrefab, requiredQuantity);
				}
				else
				{
					// The failure callback is empty, so on failure the window stays open.
					PvPModelManager.Instance.PvPListUpdate(ingot.Quantity, ()=>
					{
						window.Close();
						onComplete();
					}, ()=>
					{
						
					}
					);
				}
			});
		}

		public void Init(ItemModel ingot, int requiredQuantity)
		{
			var costBoard = Instantiate(this.costBoardPrefab, this.view.CostBoardBase, false);
			costBoard.Setup(ingot, requiredQuantity);
		}

		public void SetCloseObserver(Action onClick)
		{
			this.view.CloseButton.OnClickAsObservableWithTime().Subscribe(x =>
			{
				onClick();
			});
		}

		public void SetObserver(Action onClick)
		{
			this.view.ReloadButton.OnClickAsObservableWithTime().Subscribe(x =>
			{
				onClick();
			});
		}
	}
}
