/*
 * Help popup for premium passes whose only behavior is forwarding a close-button click to the
 * caller, who then closes the popup.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

namespace Marine.Menu.PurchasePass
{
    public class PremiumPassInfoPresenter : PopupPresenterBase
    {
        [SerializeField] private Button closeButton;

        public void Init(Action closeEvent)
        {
            closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // A null closeEvent is allowed; the click then does nothing.
                if (closeEvent != null)
                {
                    closeEvent();
                }
            });
        }
    }
}
