/*
 * Confirms a consecutive sally by showing the current stamina, the stamina needed and a sprite for
 * the consecutive number. It runs onClick when the sally button is pressed. Create builds and
 * opens the popup, and the window's close callback destroys it.
 */
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Sally.Popup
{
    public class ConsecutivePopupPresenter : PopupPresenterBase
    {
        [SerializeField] private ConsecutivePopupView view = null;

        public ConsecutivePopupPresenter()
        {
        }

        public static void Create(ConsecutivePopupPresenter prefab, StaminaModel stamina, int need, int consecutiveNo, Action onClick)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            popup.Init(stamina, need, consecutiveNo);

            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
                popup = null;
            });

            popup.SetObserver(
                () =>
                {
                    // onClick runs before the window closes, so the caller's action starts while
                    // this popup still exists; the close button only closes the window and never
                    // calls it.
                    onClick();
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

        /// <summary>
        /// requiredQuantity receives the need argument from Create and is shown next to the current
        /// stamina value.
        /// </summary>
        public void Init(StaminaModel stamina, int requiredQuantity, int consecutiveNo)
        {
            view.SetStamina(stamina.CurrentValue, requiredQuantity);
            view.SetConsecutiveCount(consecutiveNo);
        }

        public void SetObserver(Action onClick)
        {
            view.SallyButton.Button().OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    onClick();
                });
        }

        public void SetCloseObserver(Action onClick)
        {
            view.CloseButton.Button().OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    onClick();
                });
        }
    }
}
