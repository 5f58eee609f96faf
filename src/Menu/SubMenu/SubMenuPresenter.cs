/*
 * Drives the sub menu: the view reports which button was pressed, and OnButtonClick turns each
 * ButtonType into a scene change, a popup, an external page or a confirm dialog. Popups are built
 * from serialized prefabs with Instantiate and opened through PopupWindowManager with a close
 * callback that destroys the instance. Each popup is then handed a callback that closes its
 * window, so closing the window is what ends the popup's life. OnInitialize must run before any
 * button reacts, because it is what wires the view to this class.
 */
using VELBEVEX;
using VELBEVEX.Network;
using VELBEVEX.Text;
using Marine;
using Marine.Menu.Collection;
using Marine.Menu.LoginBonus;
using Marine.Menu.SubMenu.Popup;
using Marine.Top;
using Marine.WebView;
using UnityEngine;

namespace Marine.Menu.SubMenu
{
    public class SubMenuPresenter : MonoBehaviour
    {
        /// <summary>
        /// Opened in the external browser by the OfficialSite button through Application.OpenURL.
        /// </summary>
        private const string OffisialSiteUrl = "http://official-site.example/";
        [SerializeField]
        private SubMenuView view;
        [SerializeField]
        private OptionPresenter optionPresenterPrefab;
        [SerializeField]
        private CollectionPopupPresenter collectionPresenterPrefab;
        [SerializeField]
        private RightsDescriptionSelectPopup rightSelectPopup;
        [SerializeField]
        private CreditPopup creditPopup;
        [SerializeField]
        private SuccessionPopup successionPopup;
        [SerializeField]
        private SimpleWebPopupPresenter web;
        [SerializeField]
        private SupportPopup supportPopup;

        /// <summary>
        /// Registers OnButtonClick with the view; until this is called, clicks do not reach this
        /// class.
        /// </summary>
        public void OnInitialize()
        {
            view.SetObserver(type => OnButtonClick(type));
        }

        /// <summary>
        /// Button types not listed in the switch do nothing. The method is public, so a type can
        /// also be passed in directly without a click.
        /// </summary>
        public void OnButtonClick(ButtonType type)
        {
            switch (type)
            {
                case ButtonType.UserProfile:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("UserProfile", null, null, false, TransitionType.Loading);
                    break;
                case ButtonType.Option:
                    OptionPresenter.Show(optionPresenterPrefab);
                    break;
                case ButtonType.Help:
                    SingletonMonoBehaviour<HelpManager>.Instance.Open();
                    break;
                case ButtonType.LoginBonus:
                    ToLoginBonusMenu();
                    break;
                case ButtonType.Collection:
                    ShowCollectionPopup();
                    break;
                case ButtonType.Title:
                    // Logout runs only from the confirm callback of the select dialog.
                    PopupWindowManager.OpenSelect(
                        TextManager.Get(VELBEVEX.Text.SubMenu.Confirm),
                        TextManager.Get(VELBEVEX.Text.SubMenu.ConfirmToTitle),
                        () => GameManager.Logout(),
                        null,
                        false);
                    break;
                case ButtonType.OfficialSite:
                    Application.OpenURL(OffisialSiteUrl);
                    break;
                case ButtonType.Query:
                    SupportPopup.Show(supportPopup);
                    break;
                case ButtonType.Succession:
                    SuccessionPopup.Show(successionPopup);
                    break;
                case ButtonType.ClearCatche:
                    // Both steps run only after confirmation, and the cache is cleared before
                    // logout so the session ends with it already emptied.
                    PopupWindowManager.OpenSelect(
                        TextManager.Get(VELBEVEX.Text.SubMenu.Confirm),
                        TextManager.Get(VELBEVEX.Text.SubMenu.ConfirmClearCache),
                        () =>
                        {
                            GameManager.ClearCache();
                            GameManager.Logout();
                        },
                        null,
                        false);
                    break;
                case ButtonType.Copyright:
                    ShowRightSelectPopup();
                    break;
            }
        }

        /// <summary>
        /// The window is opened with the destroy callback before Init, so the presenter's close
        /// action closes the window, which in turn destroys the instance.
        /// </summary>
        private void ShowCollectionPopup()
        {
            CollectionPopupPresenter option = Instantiate(collectionPresenterPrefab);
            PopupWindow popup = PopupWindowManager.Open(option, () => Destroy(option.gameObject));
            option.Init(() => popup.Close());
        }

        /// <summary>
        /// Gives the rights popup three actions: close its window, open the terms page in a web
        /// popup using the PolicyUser URL, or open the credit popup.
        /// </summary>
        private void ShowRightSelectPopup()
        {
            RightsDescriptionSelectPopup popup = Instantiate(rightSelectPopup);
            PopupWindow window = PopupWindowManager.Open(popup, () => Destroy(popup.gameObject));
            popup.Init(
                () => window.Close(),
                () => SimpleWebPopupPresenter.Create(web, WebViewModel.GetUrl(AccessType.PolicyUser), null, "利用規約"),
                () => ShowCreditPopup());
        }

        /// <summary>
        /// Bonus data is loaded first because the target scene depends on it. When IsGetBonus is
        /// true the LoginBonus scene is shown, otherwise LoginBonusMenu. The error callback is
        /// empty, so a failed load leaves the player on this menu.
        /// </summary>
        private void ToLoginBonusMenu()
        {
            LoginBonusModelManager model = SingletonClass<LoginBonusModelManager>.Instance;
            model.LoadData(() =>
            {
                if (model.IsGetBonus)
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("LoginBonus", null, null, false, TransitionType.Loading);
                }
                else
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("LoginBonusMenu", null, null, false, TransitionType.Loading);
                }
            }, () => { });
        }

        /// <summary>
        /// Uses the same open pattern as the other popups. It is public, and the rights popup also
        /// reaches it through its third callback.
        /// </summary>
        public void ShowCreditPopup()
        {
            CreditPopup popup = Instantiate(creditPopup);
            PopupWindow window = PopupWindowManager.Open(popup, () => Destroy(popup.gameObject));
            popup.Init(() => window.Close());
        }
    }
}
