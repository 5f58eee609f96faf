/*
 * Lets the player pick a subject with toggles and then opens the device's mail app with a prepared
 * support mail. Show and Init follow the same pattern as the other popups: a fresh copy goes into
 * a window whose callback destroys it. The send button stays disabled until a toggle turns on. On
 * click, the index of the first toggle that is on becomes the subject number passed to CallMailer.
 * CallMailer is static and also serves TransferSupportMail, which uses a fixed subject index
 * without any popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using VELBEVEX;
using VELBEVEX.Text;
using VELBEVEX.Network;
using VELBEVEX.Sound;
using WWWUtility = UnityEngine.WWW;

namespace Marine.Top
{
    /// <summary>
    /// <para> サポートポップアップ </para>
    /// </summary>
    public class SupportPopup : PopupPresenterBase
    {
        #region SerializeField

        /// <summary>
        /// <para> クローズボタン </para>
        /// </summary>
        [SerializeField]
        private Button closeButton = null;

        /// <summary>
        /// <para> 件名 </para>
        /// </summary>
        [SerializeField]
        private Toggle[] toggles = null;

        /// <summary>
        /// <para> 次へボタン </para>
        /// </summary>
        [SerializeField]
        private Menu.CommonButton mailButton = null;

        /// <summary>
        /// <para> 件名SE </para>
        /// </summary>
        [SerializeField]
        private SoundData setSoundData = null;

        #endregion

        #region Property

        /// <summary>
        /// <para> 引継ぎシリアルコードの件名(＝2) </para>
        /// </summary>
        private const int TransferIndex = 2;

        /// <summary>
        /// <para> 送信先メールアドレス </para>
        /// </summary>
        private const string MailAddress = "support@fleet-support.example";

        #endregion

        public static void Show(SupportPopup prefab)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
            });

            popup.Init(() =>
            {
                window.Close();
            });
        }

        public void Init(Action onCancel)
        {
            this.closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                onCancel();
            });

            // The button is disabled before the toggle handlers are wired, so nothing can be sent
            // until a subject is chosen.
            this.mailButton.Enable = false;

            for(int i = 0; i < toggles.Length; ++i)
            {
                // Only the change to on is handled: it plays the subject sound and enables the
                // send button, and turning a toggle off leaves the button as it is.
                toggles[i].OnValueChangedAsObservable().Subscribe(on =>
                {
                    if(on)
                    {
                        SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.PlaySe(this.setSoundData);
                        mailButton.Enable = true;
                    }
                });
            }

            this.mailButton.OnClickAsObservable().Subscribe(_ =>
            {
                if(mailButton.Enable)
                {
                    // Scans in index order and stops at the first toggle that is on, so the lowest
                    // index decides the subject; if none is on, no mail is opened.
                    for(int i = 0; i < toggles.Length; ++i)
                    {
                        if(toggles[i].isOn)
                        {
                            CallMailer(i);
                            break;
                        }
                    }
                 }
                else
                {
                    //何もしない
                    //disableで無効化されているから反応すること自体が無いはず
                }
            });
        }

        /// <summary>
        /// <para> idxに対応した件名の、固定メール本文を作成してメーラーを立ち上げる </para>
        /// </summary>
        /// <param name="idx"></param>
        public static void CallMailer(int idx)
        {
            // Subject keys are numbered from 1 while toggle indices start at 0, so index 0 reads
            // Top.SupportSubject1 and TransferIndex 2 reads Top.SupportSubject3.
            var subject = TextManager.Get("Top.SupportSubject" + (idx + 1));
            var message = TextManager.Get(VELBEVEX.Text.Top.SupportMailMessage);

            var id = NetworkManager.SaveData.UserId;
            // The player name falls back to an empty string when no PlayerModel is loaded, so the
            // format call still gets all four arguments.
            var playerName = string.Empty;
            if (SingletonClass<GameModel>.Instance.PlayerModel != null)
                playerName = SingletonClass<GameModel>.Instance.PlayerModel.Name;

            var devicemodel = UnityEngine.SystemInfo.deviceModel;
            var os = UnityEngine.SystemInfo.operatingSystem;

            // The message text is a format string, filled with the name, user id, device model and
            // OS as arguments 0 to 3 in that order.
            var mailMessage = string.Format(message, playerName, id, devicemodel, os);

            // EscapeURL writes spaces as plus signs and escapes a literal plus as %2B, so
            // replacing the remaining plus signs turns only spaces into %20. For example, a b
            // becomes a+b and then a%20b, which a mailto link reads as a space.
            subject = WWWUtility.EscapeURL(subject).Replace("+", "%20");
            mailMessage = WWWUtility.EscapeURL(mailMessage).Replace("+", "%20");

            UnityEngine.Application.OpenURL("mailto:" + SupportPopup.MailAddress
                                            + "?subject=" + subject + "&body=" + mailMessage);
        }

        /// <summary>
        /// <para> 引き継ぎ用の問い合わせメール </para>
        /// </summary>
        public static void TransferSupportMail()
        {
            // Opens the mailer directly with the transfer subject, without showing this popup or
            // its toggles.
            CallMailer(TransferIndex);
        }
    }

}
