/*
 * Fills the multi-result popup with one icon per drawn ship and closes through the caller's
 * onClose.
 */
using Marine.Menu.Popup;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Gacha
{
    public class GachaResult10PopupPresenter : PopupPresenterBase
    {
        [SerializeField] GachaResult10PopupView view;
        
        [SerializeField] DetailShipPopupPresenter detailShipPopupPrefab;

        public void Init(GachaShipModel[] models, System.Action onClose)
        {
            foreach (var m in models)
            {
                view.AddShipIcon(m);

                // Icon refers to the icon just added, so each long-press handler is bound to its
                // own icon and ship.
                view.Icon.SetLongPressObserver(() =>
                {
                    DetailShipPopupPresenter.Show(detailShipPopupPrefab, m);
                });
            }

            view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                onClose();
            });
        }
    }
}
