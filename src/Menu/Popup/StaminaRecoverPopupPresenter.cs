/*
 * Offers to recover a stamina type by spending ingots, shown on a cost board. Create looks up the
 * ingot cost in the master data, builds and opens the popup, and wires Close and Recover. Recover
 * compares the player's ingots with the cost. If the player is short, it closes this popup and
 * opens the purchase confirmation. Otherwise it asks PlayerModel to recover and, in the callback,
 * closes this popup and opens the result popup using the stamina captured when this popup opened.
 */
using UniRx;
using UnityEngine;

namespace Marine.Menu.Popup
{
    public class StaminaRecoverPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private StaminaRecoverPopupView view = null;
        [SerializeField] private CostBoard costBoardPrefab = null;
        [SerializeField] private StaminaRecoverResultPopupPresenter resultPrefab = null;
        [SerializeField] private ConfirmIngotPurchasePopupPresenter purchasePrefab = null;

        public StaminaRecoverPopupPresenter()
        {
        }

        public static void Create(StaminaRecoverPopupPresenter prefab, ItemModel item, StaminaType staminaType, bool isAutomatically = true)
        {
            // The master stamina list is indexed by the enum's hash code, which for an int-backed
            // enum is its numeric value, so the list order must match StaminaType.
            var needIngot = SingletonClass<GameModel>.Instance.MasterModel.StaminaMasterModeList[staminaType.GetHashCode()].RecoveryIngot;
            
            var popup = UnityEngine.Object.Instantiate(prefab);

            var stamina = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(staminaType);

            // The ingot cost is passed as the required quantity, so the cost board shows the given
            // item with that amount.
            popup.Init(item, needIngot, staminaType,isAutomatically);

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

            int before = stamina.CurrentValue;

            popup.SetObserver(
                () =>
                {
                    // Only strictly less than the cost triggers the purchase path; for example,
                    // holding exactly the required 50 ingots goes on to recovery.
                    if (SingletonClass<GameModel>.Instance.PlayerModel.Ingot < needIngot)
                    {
                        window.Close();
                        ConfirmIngotPurchasePopupPresenter.Create(popup.purchasePrefab, needIngot);
                    }
                    else
                    {
                        var model = SingletonClass<GameModel>.Instance.PlayerModel;
                        model.LoadStaminaRecovery(staminaType, item, (st) =>
                        {
                            window.Close();
                            StaminaRecoverResultPopupPresenter.Create(popup.resultPrefab, before, st, staminaType);
                        });
                    }
                }
            );
        }

        public void Init(ItemModel item, int requiredQuantity, StaminaType staminaType, bool isAutomatically)
        {
            view.SetView(staminaType,isAutomatically);
            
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
