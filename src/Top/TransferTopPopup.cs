/*
 * Entry popup for account transfer, offering to start the transfer or to mail support about a
 * missing serial code. Show uses the same isCompleted flag pattern as TransferConfirmPopup.
 * onCompleted runs only if the window closes through the completion action, which Init hands to
 * the TransferPopup it opens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace Marine.Top
{
    /// <summary>
    /// <para> 引継ぎトップポップアップ </para>
    /// </summary>
    public class TransferTopPopup : PopupPresenterBase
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
        private Button transferButton = null;

        /// <summary>
        /// <para> シリアルコードがわからない方はこちら </para>
        /// </summary>
        [SerializeField]
        private Button queryButton = null;

        /// <summary>
        /// <para> 引継ぎポップアップ </para>
        /// </summary>
        [SerializeField]
        private TransferPopup popupPrefab = null;

        /// <summary>
        /// <para> WebView </para>
        /// </summary>
        [SerializeField]
        private Menu.SimpleWebPopupPresenter web = null;

        #endregion

        public static void Show(TransferTopPopup prefab, Action onCompleted)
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
                isCompleted = true;
                window.Close();
            });
        }

        public void Init(Action onClose, Action onCompleted)
        {
            this.transferButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // This window stays open while TransferPopup runs; its completion callback closes
                // this one with the completion flag set.
                TransferPopup.Show(popupPrefab, ()=>
                {
                    onCompleted();
                });
            });

            this.queryButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // Goes straight to the mail app with the transfer subject, without opening the
                // support popup.
                SupportPopup.TransferSupportMail();
            });

            this.closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // Closing here leaves isCompleted false, so the outer onCompleted is skipped.
                onClose();
            });
        }
    }
}
