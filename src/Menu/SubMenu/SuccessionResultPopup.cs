/*
 * Shows the registered user id and password after a transfer registration. The close button runs
 * the action passed to Init, which in the succession flow closes this window and then the parent
 * popup.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.SubMenu
{
    public class SuccessionResultPopup : PopupPresenterBase
    {
        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private Text userId;

        [SerializeField]
        private Text password;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="password">パスワード</param>
        /// <param name="onClose">OK押下時の処理</param>
        public void Init(string userId, string password, Action onClose)
        {
            this.userId.text = userId;
            this.password.text = password;
            // Each Init call adds another subscription, so Init is meant to run once per instance.
            closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
                onClose();
            });
        }
    }
}
