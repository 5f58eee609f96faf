/*
 * Fills the hire confirmation view from the crew model and forwards OK and Cancel clicks to the
 * caller's actions; it neither closes itself nor checks whether the player can afford the hire.
 */
using UniRx;
using UniRx.Triggers;
using System;
using UnityEngine;

namespace Marine.Menu.Home.Port.Employment.Popup
{
    public class ConfirmBuyingCrewPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        ConfirmBuyingCrewPopupView view = null;

        public void Setup(EmployableCrewModel model, Action OnOKPushed, Action OnCancelPushed)
        {
            view.ShowInfo(model);

            view.OkButton.OnClickAsObservableWithTime(1f).Subscribe(_ =>
            {
                OnOKPushed();
            });

            view.CancelButton.OnClickAsObservableWithTime(1f).Subscribe(_ =>
            {
                OnCancelPushed();
            });
        }
    }
}
