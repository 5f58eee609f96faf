/*
 * Fills the icon purchase popup from the user icon model and one icon's data, and turns its
 * buttons into the decision and cancel callbacks supplied by the caller.
 */
using Marine.Menu.Popup;
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.UserProfile.ProfileIconChange.Popup
{
    public class BuyProfileIconPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private BuyProfilePopupView view;

        [SerializeField]
        private ConfirmIngotPurchasePopupPresenter ingotPurchasePopup;

        public void Initialize(UserIconModel model,UserIconModel.IconData data,Action decisionEvent,Action cancelEvent)
        {
            view.SetIngot(model.Ingot.Value, data.NeedIngot);
            data.LoadIcon(gameObject, sp =>
            {
                view.SetIcon(sp);
            });

            // The yes button is enabled only when the held ingots cover the price.
            view.YesButton.Enable = model.Ingot.Value >= data.NeedIngot;
            view.YesButton.OnClickAsObservable().Subscribe(_ =>
            {
                // The click handler branches on Enable: an enabled button confirms the purchase,
                // otherwise the ingot purchase confirmation opens. After that popup's callback,
                // the held ingots are read again from ItemManager into the model and the view, and
                // Enable is recomputed, so an icon that is now affordable can be bought.
                if (view.YesButton.Enable)
                {
                    decisionEvent();
                } else
                {
                    ConfirmIngotPurchasePopupPresenter.Create(ingotPurchasePopup,data.NeedIngot,()=> {
                        var ingotModel = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
                        model.Ingot.Value = ingotModel.Quantity;
                        view.SetIngot(ingotModel.Quantity, data.NeedIngot);
                        view.YesButton.Enable = model.Ingot.Value >= data.NeedIngot;
                    },false);
                }
            });

            view.NoButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                cancelEvent();
            });
        }
    }
}
