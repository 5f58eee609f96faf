/*
 * Shows the transferred account's name and grade after a successful transfer. Show does the usual
 * instantiate, open and destroy steps, and calls onClose from the window's callback, which is how
 * TransferConfirmPopup learns that the chain finished.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.Sound;

namespace Marine.Top
{
    /// <summary>
    /// <para> 引継ぎポップアップ </para>
    /// </summary>
    public class TransferResultPopup : PopupPresenterBase
    {
        #region SerializeField

        /// <summary>
        /// <para> クローズボタン </para>
        /// </summary>
        [SerializeField]
        private Button closeButton = null;

        /// <summary>
        /// <para> ユーザー名 </para>
        /// </summary>
        [SerializeField]
        private Text userName = null;

        /// <summary>
        /// <para> 段位 </para>
        /// </summary>
        [SerializeField]
        private Text grade = null;

        #endregion

        public static void Show(TransferModel model, TransferResultPopup prefab, Action onClose)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            var window = PopupWindowManager.Open(popup, () =>
            {

                UnityEngine.Object.Destroy(popup.gameObject);
                onClose();
            });

            popup.Init(model, () =>
            {
                window.Close();
            });
        }

        public void Init(TransferModel model, Action onClose)
        {
            // Only the name and grade are shown here; both values come from LoadTransferConfirm.
            this.userName.text = model.UserName;
            this.grade.text = model.Grade;
            
            // Closing here logs the player out and then closes every popup window, not only this
            // one.
            this.closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                GameManager.Logout();
                PopupWindowManager.CloseAll();
            });
        }
    }
}
