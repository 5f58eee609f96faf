/*
 * Builds the support menu popup, a window of buttons that open web pages, the feedback mail popup,
 * the option popup or a cache-clearing confirmation. Show instantiates a copy of the prefab and
 * opens it in a popup window whose callback destroys that copy. It then calls Init with an action
 * that closes the window. Init only subscribes click handlers, and only the close button's handler
 * calls that cancel action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using VELBEVEX;
using VELBEVEX.Text;
using Marine.Menu;
using Marine.Menu.SubMenu.Popup;

namespace Marine.Top
{
    /// <summary>
    /// <para> サポートメニュー </para>
    /// </summary>
    public class SupportMenuPopup : PopupPresenterBase
    {
        #region SerializeField

        /// <summary>
        /// <para> クローズボタン </para>
        /// </summary>
        [SerializeField]
        private Button closeButton = null;

        /// <summary>
        /// <para> お問い合わせの前に </para>
        /// </summary>
        [SerializeField]
        private Button beforeQueryButton = null;

        /// <summary>
        /// <para> 利用規約 </para>
        /// </summary>
        [SerializeField]
        private Button userPolicyButton = null;

        /// <summary>
        /// <para> プライバシーポリシー </para>
        /// </summary>
        [SerializeField]
        private Button privacyPolicyButton = null;

        /// <summary>
        /// <para> ご意見・ご要望の送信 </para>
        /// </summary>
        [SerializeField]
        private Button queryButton = null;

        /// <summary>
        /// <para> オプション </para>
        /// </summary>
        [SerializeField]
        private Button optionButton = null;

        /// <summary>
        /// <para> キャッシュの削除 </para>
        /// </summary>
        [SerializeField]
        private Button clearCacheButton = null;

        /// <summary>
        /// <para> WebView </para>
        /// </summary>
        [SerializeField]
        private SimpleWebPopupPresenter webView = null;

        /// <summary>
        /// <para> ご意見・ご要望の送信 </para>
        /// </summary>
        [SerializeField]
        private SupportPopup supportPopup = null;

        /// <summary>
        /// Prefab handed to OptionPresenter.Show when the option button is clicked.
        /// </summary>
        [SerializeField]
        private OptionPresenter optionPopupPrefab = null;

        #endregion

        public static void Show(SupportMenuPopup prefab)
        {
            // The prefab itself is never shown; each call works on a fresh copy that the window's
            // callback destroys.
            var popup = UnityEngine.Object.Instantiate(prefab);
            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
            });

            // Init runs after Open so that the closure can capture the window handle Open
            // returned; the close button closes the window through it.
            popup.Init(() =>
            {
                window.Close();
            });
        }

        public void Init(Action onCancel)
        {
            // Init is meant to run once per instance, because each call adds another subscription
            // to every button.
            this.closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                onCancel();
            });

            this.beforeQueryButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // The three web buttons differ only in the access type used to look up the URL and
                // in the title string, and all reuse the same webView prefab.
                Marine.Menu.SimpleWebPopupPresenter.Create(webView, Marine.WebView.WebViewModel.GetUrl(Marine.WebView.AccessType.SupportMenu), null, "お問い合わせの前に");
            });

            this.userPolicyButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                Marine.Menu.SimpleWebPopupPresenter.Create(webView, Marine.WebView.WebViewModel.GetUrl(Marine.WebView.AccessType.PolicyUser), null, "利用規約");
            });

            this.privacyPolicyButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                Marine.Menu.SimpleWebPopupPresenter.Create(webView, Marine.WebView.WebViewModel.GetUrl(Marine.WebView.AccessType.PolicyPrivacy), null, "プライバシーポリシー");
            });

            this.queryButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                SupportPopup.Show(supportPopup);
            });

            this.optionButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                OptionPresenter.Show(optionPopupPrefab);
            });

            this.clearCacheButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // Nothing is cleared unless the user confirms: the last argument is the action for
                // the confirm choice, and the title and message come from TextManager.
                PopupWindowManager.OpenSelect(
                    TextManager.Get(SubMenu.Confirm),
                    TextManager.Get(SubMenu.ConfirmClearCache),
                    () =>
                    {
                        // The cache is cleared before the logout, in the same handler.
                        GameManager.ClearCache();
                        GameManager.Logout();
                    });
            });
        }

    }
}
