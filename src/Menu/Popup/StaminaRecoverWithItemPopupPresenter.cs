/*
 * Offers to recover a stamina type by using up one unit of an item, shown on a cost board. Create
 * builds and opens the popup and wires Close and Recover. While the item has stock, Recover uses
 * it through PlayerModel, then closes this window and opens the result popup. With no stock, it
 * opens the ingot purchase confirmation with the master-data ingot cost, and this popup stays
 * open.
 */
using UniRx;
using UnityEngine;

namespace Marine.Menu.Popup
{
    public class StaminaRecoverWithItemPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private StaminaRecoverWithItemPopupView view = null;
        [SerializeField] private StaminaRecoverResultPopupPresenter resultPrefab = null;
        [SerializeField] private ConfirmIngotPurchasePopupPresenter purchasePrefab = null;
        [SerializeField] private CostBoard costBoardPrefab = null;
        /// <summary>
        /// Each recovery is shown as costing one item; Create passes this constant to Init for the
        /// cost board.
        /// </summary>
        private const int requiredQuantity = 1;

        public StaminaRecoverWithItemPopupPresenter()
        {
        }

        public static void Create(StaminaRecoverWithItemPopupPresenter prefab, ItemModel item, StaminaType staminaType,
            bool isAutomatically = true)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            popup.Init(item, requiredQuantity, staminaType, isAutomatically);

            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
                popup = null;
            });

            popup.SetCloseObserver(
                () =>
                {
                    window.Close();
                }
            );

            // Current stamina is read once at creation, so the result popup compares against the
            // value from before the player pressed Recover.
            int before = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(staminaType).CurrentValue;

            popup.SetObserver(
                () =>
                {
                    // The check runs on each click against the item model given to Create; a
                    // positive quantity goes straight to recovery with no ingot check.
                    if (item.Quantity > 0)
                    {
                        var model = SingletonClass<GameModel>.Instance.PlayerModel;
                        model.LoadStaminaRecovery(staminaType, item, (st) =>
                        {
                            window.Close();
                            StaminaRecoverResultPopupPresenter.Create(popup.resultPrefab, before, st, staminaType);
                        });
                    }
                    else
                    {
                        // Same master-data lookup as the ingot recovery popup, indexing the list
                        // by the enum's hash code.
                        var needIngot = SingletonClass<GameModel>.Instance.MasterModel.StaminaMasterModeList[staminaType.GetHashCode()].RecoveryIngot;
                        ConfirmIngotPurchasePopupPresenter.Create(popup.purchasePrefab, needIngot);
                    }
                }
            );
        }

        public void Init(ItemModel item, int requiredQuantity, StaminaType staminaType, bool isAutomatically)
        {
            view.SetView(staminaType, isAutomatically);

            var costBoard = UnityEngine.Object.Instantiate(costBoardPrefab, view.CostBoardBase, false);
            costBoard.Setup(item, requiredQuantity);
        }

        public void SetCloseObserver(System.Action onClick)
        {
            view.CloseButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    onClick();
                });
        }

        public void SetObserver(System.Action onClick)
        {
            view.RecoverButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    onClick();
                });
        }
    }
}
