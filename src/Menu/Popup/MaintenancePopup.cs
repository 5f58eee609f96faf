/*
 * Shows a message popup with the back button disabled. The close button gets a handler only when a
 * close action is passed, so with null this code attaches nothing to it.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
    public class MaintenancePopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private MaintenancePopupView view = default;

        public void Init(string message, System.Action closeEvent = null)
        {
            view.SetMessage(message);
            if(closeEvent != null) { view.SetCloseAction(closeEvent); }
            SetBackButtonDisable(true);
        }
    }

    public class MaintenancePopupView : MonoBehaviour
    {
        [SerializeField]
        private Text message = default;
        [SerializeField]
        private Button closeButton = default;

        public void SetMessage(string msg)
        {
            message.text = msg;
        }

        public void SetCloseAction(System.Action closeEvent)
        {
            // Each call adds one more subscription, so calling it twice makes a click run both
            // actions.
            closeButton.OnClickAsObservableWithTime().Subscribe(_ => { closeEvent.Invoke(); });
        }
    }
}
