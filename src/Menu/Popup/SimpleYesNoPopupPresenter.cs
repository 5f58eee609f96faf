/*
 * Opens a yes/no confirmation popup with a title and description and runs okEvent only when Yes is
 * pressed. Both buttons close the window, and the window's close callback destroys the popup and
 * then invokes closeEvent, so okEvent runs after the popup is gone.
 */
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Popup
{
    /// <summary>
    /// はい・いいえで選択することができるシンプルなPopup
    /// </summary>
    public class SimpleYesNoPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private SimpleYesNoPopupView view = null;

        public SimpleYesNoPopupPresenter()
        {
        }

        public static void Create(SimpleYesNoPopupPresenter prefab, string title, string description, Action okEvent)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            popup.Init(title, description);

            // Starts as a no-op, so leaving through the close button runs nothing; the close
            // callback captures this variable, so it sees the delegate the Yes handler appends.
            System.Action closeEvent = () => { };

            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
                popup = null;
                closeEvent();
            });

            popup.SetYesObserver(
                () =>
                {
                    closeEvent += okEvent;
                    window.Close();
                }
            );

            popup.SetCloseObserver(
                () =>
                {
                    window.Close();
                }
            );
        }

        public void Init(string title, string description)
        {
            view.Init(title, description);
        }

        public void SetYesObserver(Action onClick)
        {
            view.YesButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    onClick();
                });
        }

        public void SetCloseObserver(Action onClick)
        {
            view.CloseButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    onClick();
                });
        }
    }
}
