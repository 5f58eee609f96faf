/*
 * Sets up the ship skill popup: disables the back button, fills the view from the model, and runs
 * onClose when the view's close button is clicked.
 */
using VELBEVEX.Text;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
    public class DetailShipSkillPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private DetailShipSkillPopupView view = default;

        [SerializeField]
        private TabManager tabManager = default;

        public void Init(ShipModel model, Action onClose)
        {
            SetBackButtonDisable(true);
            view.Init(model);
            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => { onClose(); });
        }
    }
}
