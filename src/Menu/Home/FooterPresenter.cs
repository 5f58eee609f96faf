using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Network;
using VELBEVEX.Text;
using UniRx;

namespace Marine.Menu.Home
{
    /// <summary>
    /// ホーム画面のメニュー部分. The footer buttons lead to the other menus, the top menu buttons
    /// to the present box, friends, news and the rest, and the banners run their own transitions.
    /// Buttons are bound once in Start, so the footer also works in scenes that never call
    /// OnInitialized, such as the town.
    /// </summary>
    public class FooterPresenter : MonoBehaviour
    {
        // フッターボタン
        [SerializeField] private FooterButtonView guildButton;
        [SerializeField] private FooterButtonView baseButton;
        [SerializeField] private FooterButtonView salvageButton;
        [SerializeField] private FooterButtonView fleetButton;
        [SerializeField] private FooterButtonView pvpButton;
        // 出撃ボタン
        [SerializeField] private Button sallyButton;

        // 上部メニューボタン
        [SerializeField] private Button presentButton;
        [SerializeField] private Button friendButton;
        [SerializeField] private Button newsButton;
        [SerializeField] private Button achievementButton;
        [SerializeField] private Button shopButton;
        [SerializeField] private Button subMenuButton;
        [SerializeField] private Button itemBoxButton;

        // 通知バッジ
        [SerializeField] private GameObject presentBadge;
        [SerializeField] private Text presentCountText;
        [SerializeField] private GameObject friendBadge;
        [SerializeField] private GameObject achievementBadge;
        [SerializeField] private GameObject shopBadge;

        // ホーム左部のバナー
        [SerializeField] private BannerIcon bannerPrefab;
        [SerializeField] private Transform bannerLayer;

        // お知らせ
        [SerializeField] private NewsPopupPresenter newsPopupPrefab;

        // パス情報
        [SerializeField] private GameObject passInfo;
        [SerializeField] private Text passRestDateText;
        [SerializeField] private Text passRestCountText;

        private Action<int> onUpdateHomeShip;
        private IDisposable flagShipObserver;
        private readonly List<BannerIcon> banners = new List<BannerIcon>();

        private void Start()
        {
            BindFooterButton(baseButton, FooterButtonType.Base);
            BindFooterButton(salvageButton, FooterButtonType.Salvage);
            BindFooterButton(fleetButton, FooterButtonType.Fleet);
            BindFooterButton(pvpButton, FooterButtonType.PVP);
            sallyButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => ChangeScene(SceneNames.SallyTop)).AddTo(this);

            BindTopMenuButton(presentButton, TopMenuType.Present);
            BindTopMenuButton(friendButton, TopMenuType.Friend);
            BindTopMenuButton(newsButton, TopMenuType.News);
            BindTopMenuButton(achievementButton, TopMenuType.Achievement);
            BindTopMenuButton(shopButton, TopMenuType.Shop);
            BindTopMenuButton(subMenuButton, TopMenuType.SubMenu);

            UpdateFooterButtons();
        }

        /// <summary>
        /// ホーム画面初期化時. Refreshes the buttons, badges, banners and pass info from the home
        /// data that has just been loaded.
        /// </summary>
        public void OnInitialized(Action<int> onUpdateHomeShip)
        {
            this.onUpdateHomeShip = onUpdateHomeShip;

            UpdateFooterButtons();
            UpdateBadges();
            CreateBanners();
            UpdateVipPassInfo(SingletonClass<HomeModel>.Instance.PurchasedPassModel);
        }

        /// <summary>
        /// ホーム画面開始時. From here on, a change of the flagship (the first ship of the first
        /// fleet) passes its image id to onUpdateHomeShip, so the home ship is swapped.
        /// </summary>
        public void OnStart(Action<int> onUpdateHomeShip)
        {
            this.onUpdateHomeShip = onUpdateHomeShip;

            if (this.flagShipObserver != null)
            {
                this.flagShipObserver.Dispose();
            }
            // The first value is the ship already shown, so it is skipped.
            this.flagShipObserver = this.ObserveEveryValueChanged(_ => SingletonClass<GameModel>.Instance.FlagShipModel.ImageId)
                .Skip(1)
                .Subscribe(imageId =>
                {
                    if (this.onUpdateHomeShip != null)
                    {
                        this.onUpdateHomeShip(imageId);
                    }
                })
                .AddTo(this);
        }

        /// <summary>
        /// パス情報の表示更新. A null model (no pass bought) hides the pass info.
        /// </summary>
        public void UpdateVipPassInfo(PurchasedPassModel model)
        {
            this.passInfo.SetActive(model != null);
            if (model != null)
            {
                this.passRestDateText.text = string.Format(TextManager.Get(VELBEVEX.Text.PurchasePass.RemainDay), model.RestDate);
                this.passRestCountText.text = string.Format(TextManager.Get(VELBEVEX.Text.PurchasePass.RemainReceiveCount), model.RestCount, model.MaxCount);
            }
        }

        private void BindFooterButton(FooterButtonView view, FooterButtonType type)
        {
            view.NextButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => OnSelectFooter(type)).AddTo(this);
        }

        private void BindTopMenuButton(Button button, TopMenuType type)
        {
            button.OnClickAsObservableWithTime(0.5f).Subscribe(_ => OnSelectTopMenu(type)).AddTo(this);
        }

        /// <summary>
        /// PvP stays locked until the contents lock releases it. The guild and the item box stay
        /// locked (and unbound): the project holds no scene for either.
        /// </summary>
        private void UpdateFooterButtons()
        {
            var contentsLock = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLock;
            this.guildButton.SetData(FooterButtonType.Guild, true);
            this.itemBoxButton.interactable = false;
            this.baseButton.SetData(FooterButtonType.Base, false);
            this.salvageButton.SetData(FooterButtonType.Salvage, false);
            this.fleetButton.SetData(FooterButtonType.Fleet, false);
            this.pvpButton.SetData(FooterButtonType.PVP, !contentsLock.IsUnlockPvp);
        }

        private void UpdateBadges()
        {
            var model = SingletonClass<HomeModel>.Instance;
            this.presentBadge.SetActive(model.PresentCount > 0);
            this.presentCountText.text = model.PresentCount.ToString();
            this.friendBadge.SetActive(model.FriendRequestCount > 0);
            this.achievementBadge.SetActive(model.ClearAchievementCount > 0);
            this.shopBadge.SetActive(model.IsPickupShop);
        }

        /// <summary>
        /// One icon per home banner; the icons of an earlier initialisation are replaced.
        /// </summary>
        private void CreateBanners()
        {
            foreach (var banner in this.banners)
            {
                Destroy(banner.gameObject);
            }
            this.banners.Clear();

            var models = SingletonClass<HomeModel>.Instance.BannerList;
            if (models == null)
            {
                return;
            }
            foreach (var model in models)
            {
                var icon = Instantiate(this.bannerPrefab, this.bannerLayer, false);
                icon.Init(model);
                this.banners.Add(icon);
            }
        }

        private void OnSelectFooter(FooterButtonType type)
        {
            switch (type)
            {
                case FooterButtonType.Base:    ChangeScene(SceneNames.HomePort); break;
                case FooterButtonType.Salvage: ChangeScene(SceneNames.Gacha); break;
                case FooterButtonType.Fleet:   ChangeScene(SceneNames.FleetTop); break;
                case FooterButtonType.PVP:     ChangeScene(SceneNames.PvPTop); break;
            }
        }

        private void OnSelectTopMenu(TopMenuType type)
        {
            switch (type)
            {
                case TopMenuType.Present:     ChangeScene(SceneNames.PresentBox); break;
                case TopMenuType.Friend:      ChangeScene(SceneNames.Friend); break;
                case TopMenuType.News:        OpenNewsPopup(); break;
                case TopMenuType.Achievement: ChangeScene(SceneNames.Achievement); break;
                case TopMenuType.Shop:        ChangeScene(SceneNames.Shop); break;
                case TopMenuType.SubMenu:     ChangeScene(SceneNames.SubMenu); break;
            }
        }

        private void ChangeScene(string sceneName)
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(sceneName, null, null, false, TransitionType.Loading);
        }

        /// <summary>
        /// The news list is fetched again before the popup opens, so it shows the latest entries.
        /// </summary>
        private void OpenNewsPopup()
        {
            SingletonClass<HomeModel>.Instance.LoadNewsModel(() =>
            {
                var popup = Instantiate(this.newsPopupPrefab);
                var window = PopupWindowManager.Open(popup, () => Destroy(popup.gameObject));
                popup.Init(() => window.Close());
            }, ex =>
            {
                if (ex.ErrorLevel == ErrorLevel.Others)
                {
                    PopupWindowManager.NetworkError(ex.Message, null);
                }
            });
        }
    }
}
