/*
 * Shows the account about to be taken over (name, grade and ingot count) and, on OK, asks the
 * server through TransferModel to carry out the transfer. The model must already hold these
 * values, which LoadTransferConfirm sets, when Show is called. A success leads on to
 * TransferResultPopup. The outer onCompleted runs only when this window closes after that chain
 * finishes, which the isCompleted flag captured in Show tracks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.Network;

namespace Marine.Top
{
    /// <summary>
    /// <para> 引継ぎポップアップ </para>
    /// </summary>
    public class TransferConfirmPopup : PopupPresenterBase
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
        /// <para> ユーザー名 </para>
        /// </summary>
        [SerializeField]
        private Text userName = null;

        /// <summary>
        /// <para> 段位 </para>
        /// </summary>
        [SerializeField]
        private Text grade = null;

        /// <summary>
        /// <para> 引き継ぐインゴット数 </para>
        /// </summary>
        [SerializeField]
        private Text ingot = null;

        /// <summary>
        /// <para> 引継後のポップアップ </para>
        /// </summary>
        [SerializeField]
        private TransferResultPopup resultPopup = null;
        #endregion

        public static void Show(TransferModel model, TransferConfirmPopup prefab, Action onCompleted)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            // The flag is set only by the completion path, so closing through the close button or
            // after an error does not call onCompleted.
            var isCompleted = false;
            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
                if (isCompleted)
                    onCompleted();
            });

            popup.Init(model, () =>
            {
                window.Close();
            },()=> 
            {
                // The flag must be set before Close, because the window's callback checks it.
                isCompleted = true;
                window.Close();
            });
        }

        public void Init(TransferModel model, Action onCancel, Action onCompleted)
        {
            this.userName.text = model.UserName;
            this.grade.text = model.Grade;
            this.ingot.text = model.Ingot.ToString();
            
            this.closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                onCancel();
            });

            this.okButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                model.LoadTransferPlay(()=>
                {
                    TransferResultPopup.Show(model, resultPopup, () => 
                    {
                        onCompleted();
                    });
                }, ()=> 
                {
                    // A failed transfer closes this window through the cancel path, so the outer
                    // onCompleted is not called.
                    onCancel();
                });
            });
        }
    }
}
