/*
 * Builds the popup shown when the player's VIP rank is below what a feature needs. Initialize
 * writes the title, body and required rank into the view's labels and subscribes both buttons: the
 * shop button changes the menu scene to "Shop", and the close button runs the caller's callback.
 */
using Marine.Menu;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
    public class LackVipPopupPresenter : Marine.PopupPresenterBase
    {
        [SerializeField] private LackVipPopupView view;
        public void Initialize(string title, string content, int requiredVipLv, System.Action onCloseButtonClicked)
        {
            view.TitleText.text = title;
            view.ContentText.text = content;
            // The rank goes into a fixed label format, so requiredVipLv 3 gives "VIPランク3".
            view.NeedVipLvText.text = string.Format("VIPランク{0}", requiredVipLv);
            // Each call to Initialize adds another subscription to each button.
            view.ShopButton.OnClickAsObservableWithTime(1).Subscribe(_ =>
            {
                SingletonMonoBehaviour<Marine.Menu.MenuManager>.Instance.ChangeScene("Shop", null, null, false, TransitionType.Loading);
            });
            view.CloseButton.OnClickAsObservableWithTime(1).Subscribe(_ =>
            {
                // The popup does not close itself; the caller's onCloseButtonClicked decides what
                // closing means.
                onCloseButtonClicked();
            });
        }
    }
}
