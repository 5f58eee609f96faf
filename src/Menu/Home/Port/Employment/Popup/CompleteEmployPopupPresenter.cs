/*
 * Shows the hire-complete popup for one crew and calls closeEvent when its close button is
 * clicked, leaving the closing itself to the caller.
 */
using UniRx;
using System;
using UniRx.Triggers;

namespace Marine.Menu.Home.Port.Employment.Popup
{
    public class CompleteEmployPopupPresenter : PopupPresenterBase
    {
        [UnityEngine.SerializeField]
        CompleteEmployPopupView view = null;

        public void Initialize(CrewModel model, Action closeEvent)
        {
            view.Setup(model);
            view.CloseButton.OnClickAsObservableWithTime(1f).Subscribe(_ =>
            {
                closeEvent();
            });
        }
    }
}
