/*
 * Asks the player to buy ingots when a cost exceeds their balance. Create opens the popup,
 * destroys it when the window closes, and routes the purchase button to the ingot shop. After a
 * purchase, Init re-reads the balance so the cost board and isShort stay current.
 */
using System;
using Marine.Menu;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Popup
{
    public class ConfirmIngotPurchasePopupPresenter : PopupPresenterBase
    {
        [SerializeField] private ConfirmIngotPurchasePopupView view = null;
        [SerializeField] private CostBoard costBoardPrefab = null;

        private CostBoard costBoard = null;
        private bool isShort;

        public static void Create(ConfirmIngotPurchasePopupPresenter prefab, int requiredQuantity, Action onEndPurchase = null, bool payOnly = false)
        {
            var popup = Instantiate(prefab);
            popup.Init(requiredQuantity, payOnly);

            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
                popup = null;
            });
            popup.SetCloseObserver(window.Close);
            popup.SetObserver(() =>
            {
                ShopPopupManager.ShowIngotShopPopup(() =>
                {
                    // Refreshes the board and isShort before onEndPurchase runs, so the second
                    // shop callback below sees the new balance.
                    popup.Init(requiredQuantity, payOnly);
                    if (onEndPurchase != null)
                    {
                        onEndPurchase();
                    }
                }, () =>
                {
                    // The window closes only once the balance covers requiredQuantity; while still
                    // short, the popup stays open.
                    if (!popup.isShort)
                    {
                        window.Close();
                    }
                });
            });
        }

        public void Init(int requiredQuantity, bool payOnly)
        {
            var ingotModel = ItemManager.Instance.GetItemModel(payOnly ? ImportantItem.IngotPay : ImportantItem.IngotTotal);

            // The cost board is created on the first Init and reused afterwards, so a refresh does
            // not add another board.
            this.costBoard = this.costBoard ?? Instantiate(costBoardPrefab, view.CostBoardBase, false);
            this.costBoard.Setup(ingotModel, requiredQuantity);
            // isShort holds when the balance is below the need, for example 30 against 50.
            this.isShort = ingotModel.Quantity < requiredQuantity;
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
            this.view.PurchaseButton.OnClickAsObservableWithTime().Subscribe(x =>
            {
                onClick();
            });
        }
    }
}
