/*
 * Opens the employment screen's popups: confirming a crew hire, reporting a completed hire,
 * warning that the crew limit is reached, confirming use of the list-update item, and listing
 * missing hiring materials. Each popup follows the same pattern. It instantiates a copy of a
 * serialized prefab and hands it to PopupWindowManager.Open with a callback that destroys that
 * copy. It then wires the popup's buttons to close the window. In the confirm-style popups, the
 * caller's Action runs only on OK, after window.Close(), so the popup is already closing before
 * the caller's follow-up work starts.
 */
using Marine.Menu.Home.Port.Employment.Popup;
using System;
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Home.Port.Employment
{
    public class EmploymentPopupPresenter : MonoBehaviour
    {
        /// <summary>
        /// The first five fields are prefabs copied with Instantiate on every open;
        /// originLackIngotPopup is instead handed to ConfirmIngotPurchasePopupPresenter.Create.
        /// </summary>
        [SerializeField]
        CompleteEmployPopupPresenter originCompletePopup;

        [SerializeField]
        UseChargeItemPopupPresenter originUseItemPopup;

        [SerializeField]
        ConfirmBuyingCrewPopupPresenter confirmBuyingPopup = null;

        [SerializeField]
        CrewCountLimitOverPopupPresenter crewCountLimitOverPopup = null;

        [SerializeField]
        LackMaterialPopup lackMaterialPopup = null;

        [SerializeField]
        Menu.Popup.ConfirmIngotPurchasePopupPresenter originLackIngotPopup;

        public void OpenConfirmBuyingPopup(EmployableCrewModel model, Action OnOKPushed)
        {
            var popup = Instantiate(confirmBuyingPopup);
            // The close callback destroys the copy, so each open creates and discards a fresh
            // popup; window is assigned before Setup, which lets the button lambdas capture it.
            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
            });
            popup.Setup(model, () =>
            {
                // Closing first means the window is shut before OnOKPushed runs; the Cancel action
                // below only closes.
                window.Close();
                OnOKPushed();
            }, () =>
            {
                window.Close();
            });
        }

        public void OpenCompletePopup(CrewModel model)
        {
            var popup = Instantiate(originCompletePopup);
            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
            });
            popup.Initialize(model,
              () =>
              {
                  window.Close();
              }
            );
        }

        public void OpenCrewCountLimitOverPopup(int ownedCrewCount, int crewCountLimit, Action OnOKPushed)
        {
            var popup = Instantiate(crewCountLimitOverPopup);
            var window = PopupWindowManager.Open(popup, () =>
             {
                 Destroy(popup.gameObject);
             });
            popup.Setup(ownedCrewCount, crewCountLimit, () =>
                {
                    window.Close();
                    OnOKPushed();
                },
                () =>
                {
                    window.Close();
                });
        }

        public void OpenUseChargeItemPopup(Action OnOKPushed)
        {
            // Item and quantity are read before the HasListUpdateItem check because quantity is
            // passed on in both branches.
            var item = SingletonClass<EmploymentModel>.Instance.GetListUpdateItem();
            var quantity = SingletonClass<EmploymentModel>.Instance.GetListUpdateItemQuantity();
            if (SingletonClass<EmploymentModel>.Instance.HasListUpdateItem)
            {
                var popup = Instantiate(originUseItemPopup);
                var window = PopupWindowManager.Open(popup, () =>
                {
                    Destroy(popup.gameObject);
                });
                var title = TextManager.Get(VELBEVEX.Text.Town.EmploymentUpdateList);
                // The title and message come from TextManager, with the item's name placed at {0}
                // in the message format.
                var message = string.Format(TextManager.Get(VELBEVEX.Text.Town.EmploymentUpdateListConfirmationMessage),
                    item.Name);
                popup.Setup(title, message, item, quantity, () =>
                {
                    window.Close();
                    OnOKPushed();
                },
                () =>
                    {
                        window.Close();
                    });
            }
            else
            {
                // Without the item, no confirmation popup opens; the ingot purchase popup is
                // created from its prefab with the same quantity instead.
                Menu.Popup.ConfirmIngotPurchasePopupPresenter.Create(originLackIngotPopup, quantity, null, false);
            }
        }

        public void OpenLackRequiredItemPopup(EmployableCrewModel model, Action onClose)
        {
            var popup = Instantiate(lackMaterialPopup);
            // Unlike the other popups, onClose runs from the window's close callback after the
            // copy is destroyed, so it fires however the window gets closed.
            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
                onClose();
            });

            // Each shortfall becomes one entry: money is built from the money item model with
            // model.Currency as its amount, ration is the model's own Ration, and when both checks
            // pass the list is handed over empty.
            var lackList = new System.Collections.Generic.List<ItemModel>();
            if (!model.HasEnoughCurrencyToEmploy())
            {
                var moneyModel = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyMoney);
                var shortageMoneyModel = new ItemModel(moneyModel, model.Currency);
                lackList.Add(shortageMoneyModel);
            }
            if (!model.HasEnoughRationToEmploy())
            {
                lackList.Add(model.Ration);
            }
            popup.Setup(lackList, () =>
            {
                window.Close();
            });
        }
    }
}
