using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using VELBEVEX.Text;

namespace Marine.Top
{
    /// <summary>
    /// <para> 引継ぎ情報入力ポップアップ </para>
    /// The player enters the user id and password of the old account; a confirmed account opens
    /// the confirm popup.
    /// </summary>
    public class TransferPopup : PopupPresenterBase
    {
        #region SerializeField

        /// <summary>
        /// <para> クローズボタン </para>
        /// </summary>
        [SerializeField]
        private Button closeButton = null;

        /// <summary>
        /// <para> OKボタン </para>
        /// </summary>
        [SerializeField]
        private Button okButton = null;

        /// <summary>
        /// <para> ユーザーID </para>
        /// </summary>
        [SerializeField]
        private InputField userIdInput = null;

        /// <summary>
        /// <para> パスワード </para>
        /// </summary>
        [SerializeField]
        private InputField passwordInput = null;

        /// <summary>
        /// <para> 引継ぎ確認ポップアップ </para>
        /// </summary>
        [SerializeField]
        private TransferConfirmPopup confirmPopup = null;

        #endregion

        /// <summary>
        /// onCompleted is raised after the window is closed and only when the transfer finished.
        /// </summary>
        public static void Show(TransferPopup prefab, Action onCompleted)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            var isCompleted = false;
            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
                if (isCompleted)
                    onCompleted();
            });

            popup.Init(() =>
            {
                window.Close();
            }, () =>
            {
                // Set before Close because the close callback reads it.
                isCompleted = true;
                window.Close();
            });
        }

        public void Init(Action onClose, Action onCompleted)
        {
            var model = new TransferModel();

            this.okButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                var id = this.userIdInput.text;
                var password = this.passwordInput.text;
                if (string.IsNullOrEmpty(id))
                {
                    PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Top.TransferErrorShortId));
                    return;
                }
                if (string.IsNullOrEmpty(password))
                {
                    PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Top.TransferErrorShortPassword));
                    return;
                }

                model.LoadTransferConfirm(id, password, () =>
                {
                    TransferConfirmPopup.Show(model, confirmPopup, () =>
                    {
                        onCompleted();
                    });
                }, () =>
                {
                    // A wrong id or password tells how many tries are left, or that none are.
                    if (model.RestChallengeCount <= 0)
                    {
                        PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Top.TransferErrorNoRestCount));
                    }
                    else
                    {
                        PopupWindowManager.Error(string.Format("{0}\n{1}",
                            TextManager.Get(VELBEVEX.Text.Top.TransferErrorText),
                            string.Format(TextManager.Get(VELBEVEX.Text.Top.TransferErrorText2), model.RestChallengeCount)));
                    }
                });
            });

            this.closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                onClose();
            });
        }
    }
}
