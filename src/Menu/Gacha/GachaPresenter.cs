/*
 * Drives the gacha menu screen. OnAwake builds one tab per gacha in the shared GachaModel, and
 * OnInitialize fills the screen for the selected gacha and creates its purchase buttons. A button
 * click checks whether the package can be paid for, then opens a confirm popup that runs the draw,
 * an ingot purchase popup or a shortage warning. Draws go to GachaModel by gacha type: success
 * switches to the AnimeGacha scene, and failure reloads the data and reinitializes. Each
 * OnInitialize shows any ship results left in GachaModel once, followed by the bonus and tutorial
 * steps, and then clears them.
 */
using VELBEVEX;
using VELBEVEX.Text;
using Marine.Menu.Popup;
using Marine.Tutorial;
using Marine.WebView;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace Marine.Menu.Gacha
{
    public class GachaPresenter : MonoBehaviour
    {
        [SerializeField] GachaView view;
        [SerializeField] GachaButtonPresenter buttonPrefab;
        [SerializeField] GachaResult10PopupPresenter result10Prefab;
        [SerializeField] SimpleWebPopupPresenter webviewPopupPrefab;
        [SerializeField] GachaBonusPopup bonusPrefab;
        [SerializeField] TabManager tabManager;
        [SerializeField] string tabString;
        [SerializeField] Sprite[] frameSprites;
        [SerializeField] ItemSprites itemSprites;
        [SerializeField] GachaConfirmPopup confirmPopupPrefab;
        [SerializeField] ConfirmIngotPurchasePopupPresenter ingotPurchasePopup;
        [SerializeField] CanvasGroup blocker;

        /// <summary>
        /// Buttons created for the current gacha, kept so the next CreateButtons can destroy them
        /// before building new ones.
        /// </summary>
        GachaButtonPresenter[] buttons;
        /// <summary>
        /// Gacha currently shown. OnInitialize sets it, and the detail button, CreateButtons and
        /// DoGacha read it, so OnInitialize must run before any of them.
        /// </summary>
        GachaDataModel dataModel;

        public void OnAwake(System.Action<int, System.Action> onPageChange, int defaultTabPage)
        {
            var model = SingletonClass<GachaModel>.Instance;
            for (int i = 0; i < model.GachaList.Length; i++)
            {
                var gacha = model.GachaList[i];
                tabManager.CreateNormalTab(null, gacha.Name);
                // Tab i and GachaList[i] share an index, which SetTimeBadge relies on.
                SetTimeBadge(i, gacha);
            }

            // Each tab change is passed to the caller with a callback; the tab manager's completed
            // step runs only when the caller invokes that callback.
            tabManager.OnStart<MonoBehaviour>(defaultTabPage, (index, b, completed) =>
            {
                onPageChange(index, () =>
                {
                    completed();
                });
            });

            view.Info.OnAwake();

            view.DetailButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // Opens the web detail page for whichever gacha OnInitialize last set.
                SimpleWebPopupPresenter.Create(webviewPopupPrefab, WebViewModel.GetGachaUrl(dataModel.Id), null, "サルベージ詳細");
            });
        }

        public void OnInitialize(GachaDataModel model, CompletedDelegate completedEvent)
        {
            dataModel = model;
            // Point and Ticket gachas use frame sprite 0 and all other types use sprite 1, so
            // frameSprites needs at least two entries.
            switch (model.Type)
            {
                case GachaType.Point:
                case GachaType.Ticket:
                    view.Frame.sprite = frameSprites[0];
                    break;
                default:
                    view.Frame.sprite = frameSprites[1];
                    break;
            }

            // Buttons are rebuilt after dataModel is assigned, because CreateButtons reads its
            // packages from dataModel.
            CreateButtons(model);

            //全ガチャタイプ共通
            view.Info.OnInitialize(model, () =>
            {
                // completedEvent may be null, as it is when Refresh reinitializes the screen.
                if (completedEvent != null)
                {
                    completedEvent();
                }
            });

            // 期限
            view.SetTimeLimit(model.EndTime);

            // リソース
            view.Resource.SetData(model);

            // バナー
            view.Banner.Init(model.Banner);

            //ガチ報酬の確認
            CheckGachaResult();
        }

        public void CreateButtons(GachaDataModel model)
        {
            // 生成済みのボタンは削除
            if (buttons != null)
            {
                foreach (var button in buttons)
                {
                    Destroy(button.gameObject);
                }
            }

            // 1回/10回ボタン作成
            var packages = dataModel.PackageList.Where(x => !x.IsLimited).ToArray();
            buttons = new GachaButtonPresenter[packages.Length];

            // Exactly one button is marked recommended whenever there is at least one package.
            var recomIndex = CheckRecommend(packages);
            for (int i = 0; i < buttons.Length; i++)
            {
                // Declared inside the loop, so each click handler captures its own package.
                GachaPackageModel package = packages[i];
                var button = Instantiate(buttonPrefab, view.ButtonArea, false);
                buttons[i] = button;

                var sprite = GetGachaButtonSprite(package);
                button.Init(package, sprite);
                button.SetRecommend(recomIndex == i);
                button.Button.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
                {
                    // Affordable: a confirm popup opens first. Its OK runs DoGacha with
                    // window.Close as the error action, and cancel only closes it. The popup
                    // object is destroyed when the window closes.
                    if (package.IsGahcaOk())
                    {
                        var popup = Instantiate(confirmPopupPrefab);
                        var window = PopupWindowManager.Open(popup, () =>
                        {
                            Destroy(popup.gameObject);
                        });

                        popup.Init(package, () =>
                        {
                            DoGacha(package, () => window.Close());
                        },
                        () =>
                        {
                            window.Close();
                        });

                    }
                    else
                    {
                        // Not affordable: ingot costs open the purchase popup for the package's
                        // cost and refresh the resource counts afterwards, with PayIngotOnly
                        // passing true as an extra flag. Point and ticket costs only show a
                        // shortage warning.
                        string message = string.Empty;
                        switch (package.CostType)
                        {
                            case GachaCostType.TotalIngot:
                                ConfirmIngotPurchasePopupPresenter.Create(ingotPurchasePopup, package.CostQuantity, () =>
                                {
                                    view.Resource.SetData(model);
                                });
                                break;
                            case GachaCostType.PayIngotOnly:
                                ConfirmIngotPurchasePopupPresenter.Create(ingotPurchasePopup, package.CostQuantity, () =>
                                {
                                    view.Resource.SetData(model);
                                }, true);
                                break;
                            case GachaCostType.Point:
                                message = TextManager.Get(VELBEVEX.Text.Gacha.ShortFriend);
                                PopupWindowManager.Warning(message);
                                break;
                            case GachaCostType.Ticket:
                                message = TextManager.Get(VELBEVEX.Text.Gacha.ShortTicket);
                                PopupWindowManager.Warning(message);
                                break;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns the index of the package with the lowest Priority, the first one on ties, or 0
        /// for an empty array. Example: priorities [3, 1, 1] give index 1.
        /// </summary>
        public int CheckRecommend(GachaPackageModel[] models)
        {
            if (models.Length == 0)
            {
                return 0;
            }

            int priority = models[0].Priority;
            int index = 0;
            for (int i = 0; i < models.Length; i++)
            {
                if (priority > models[i].Priority)
                {
                    priority = models[i].Priority;
                    index = i;
                }
            }
            return index;
        }


        /// <summary>
        /// Stores the package's gacha name for the bonus popup, then sends the draw request
        /// matching the gacha type. Success runs GoAnime; failure closes the confirm window and
        /// reloads through Refresh.
        /// </summary>
        void DoGacha(GachaPackageModel package, System.Action onErrorClose)
        {
            SingletonClass<GachaModel>.Instance.PlayGachaName = package.GetGachaName();

            int gachaId = dataModel.Id;
            int packageId = package.Id;
            // 処理を分ける
            switch (dataModel.Type)
            {
                case GachaType.Rare:
                // Tutorial draws use the same request as Rare draws.
                case GachaType.Tutorial:
                    SingletonClass<GachaModel>.Instance.LoadRare(gachaId, packageId, GoAnime, () =>
                    {
                        onErrorClose();
                        Refresh();
                    });
                    break;
                case GachaType.Point:
                    SingletonClass<GachaModel>.Instance.LoadPoint(gachaId, packageId, GoAnime, () =>
                    {
                        onErrorClose();
                        Refresh();
                    });
                    break;
                case GachaType.Ticket:
                    SingletonClass<GachaModel>.Instance.LoadTicket(gachaId, packageId, GoAnime, () =>
                    {
                        onErrorClose();
                        Refresh();
                    });
                    break;
                case GachaType.Event:
                    SingletonClass<GachaModel>.Instance.LoadEvent(gachaId, packageId, GoAnime, () =>
                    {
                        onErrorClose();
                        Refresh();
                    });
                    break;
            }
        }

        /// <summary>
        /// Reloads gacha data. On success it preloads banner images, waits frame by frame until
        /// TextureLoader finishes, then reinitializes the screen once with the selected tab's data.
        /// On failure it returns to the previous menu.
        /// </summary>
        void Refresh()
        {
            SingletonClass<GachaModel>.Instance.LoadData(() =>
            {
                // 画像ダウンロード
                SingletonClass<GachaModel>.Instance.LoadBannerImage(gameObject);

                // SkipWhile drops frames while loading is true, and Take(1) stops after the first
                // idle frame. AddTo ties the subscription to this component's lifetime.
                Observable.EveryUpdate().SkipWhile(x =>
                {
                    bool isLoading = true;
                    return TextureLoader.IsLoading == isLoading;
                }).Take(1).Subscribe(_ =>
                {
                    var model = SingletonClass<GachaModel>.Instance.SelectedTabData;
                    OnInitialize(model, null);
                }).AddTo(this);
            }, () =>
            {
                SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
            });
        }

        void GoAnime()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("AnimeGacha", null, null, false, TransitionType.Fade);
        }

        #region ガチャ結果演出
        // ここから大元
        public void CheckGachaResult()
        {
            // 10連ガチャ
            // 排出艦があるか
            var lst = SingletonClass<GachaModel>.Instance.GetShipList;
            // Results of the last draw: a list of 1 to 10 ships opens the result popup, while a
            // null list, an empty one or more than 10 ships show nothing.
            int count = lst != null ? lst.Length : 0;
            if (count == 0)
            {
            }
            else if (count == 1)
            {
                // 運命ガチャではなく、１回ガチャだけの場合でも、１件の結果表示
                ShowGachaResult10();
            }
            else if (count <= 10)
            {
                // ガチャ排出は１～１０艦
                ShowGachaResult10();
            }

            // Cleared after ShowGachaResult10 has already handed the list to the popup, so the
            // same results are not shown again on the next OnInitialize.
            SingletonClass<GachaModel>.Instance.ClearShipList();
        }

        /// <summary>
        /// When the popup closes it is destroyed. The bonus popup then opens if GachaModel holds
        /// bonuses, and the gacha tutorial step starts if the tutorial is unfinished.
        /// </summary>
        void ShowGachaResult10()
        {
            var popup = Instantiate(result10Prefab);
            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);

                if (SingletonClass<GachaModel>.Instance.BonusList.Length != 0)
                {
                    ShowGachaBonusGetPopup();
                }

                //チュートリアル進行
                if (!GameManager.IsTutorialEnd)
                {
                    TutorialManager.Instance.StartTutorial(ProgressType.GachaPlay);
                }
            });

            // The ship list is read here, before CheckGachaResult clears it.
            popup.Init(SingletonClass<GachaModel>.Instance.GetShipList, () =>
            {
                window.Close();
            });
        }

        /// <summary>
        /// Shows the bonuses under the gacha name DoGacha stored, and destroys the popup when its
        /// window closes.
        /// </summary>
        void ShowGachaBonusGetPopup()
        {
            var popup = Instantiate(bonusPrefab);
            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
            });

            popup.Init(SingletonClass<GachaModel>.Instance.PlayGachaName, SingletonClass<GachaModel>.Instance.BonusList, () =>
            {
                window.Close();
            });
        }
        #endregion

        /// <summary>
        /// Picks the cost icon for a button: the point sprite, the ingot sprite for both ingot cost
        /// types, or a ticket sprite by ticket id. Any other cost type gives null.
        /// </summary>
        private Sprite GetGachaButtonSprite(GachaPackageModel package)
        {
            switch (package.CostType)
            {
                case GachaCostType.Point:
                    return itemSprites.point;
                case GachaCostType.PayIngotOnly:
                case GachaCostType.TotalIngot:
                    return itemSprites.ingot;
                case GachaCostType.Ticket:
                    return GetTicketSprite(package.CostTicketId);
            }
            return null;
        }

        /// <summary>
        /// Compares the id with each known ticket item's id in turn and returns null when none
        /// match.
        /// </summary>
        private Sprite GetTicketSprite(int ticketId)
        {
            if (ticketId == SingletonClass<ItemManager>.Instance.GetItemId(ImportantItem.GachaTicketBronze))
                return itemSprites.ticketBronze;
            if (ticketId == SingletonClass<ItemManager>.Instance.GetItemId(ImportantItem.GachaTicketSilver))
                return itemSprites.ticketSilver;
            if (ticketId == SingletonClass<ItemManager>.Instance.GetItemId(ImportantItem.GachaTicketGold))
                return itemSprites.ticketGold;
            if (ticketId == SingletonClass<ItemManager>.Instance.GetItemId(ImportantItem.GachaTicketBronzeEvent))
                return itemSprites.ticketBronzeEvent;
            if (ticketId == SingletonClass<ItemManager>.Instance.GetItemId(ImportantItem.GachaTicketSilverEvent))
                return itemSprites.ticketSilverEvent;
            return null;
        }

        /// <summary>
        /// An EndTime of 0 means no limit, so the badge is hidden and no text is set. Otherwise the
        /// badge shows the remaining time, from days down to minutes, inside the TimeBadge text.
        /// </summary>
        void SetTimeBadge(int index, GachaDataModel model)
        {
            // 期限付きならバッジを出す

            var isLimited = model.EndTime != 0;
            tabManager.SetBadge(index, isLimited);
            if (isLimited)
            {
                string format = TextManager.Get(VELBEVEX.Text.Gacha.TimeBadge);
                string time = string.Format(format, SingletonClass<TimeManager>.Instance.GetTimeToTargetTimeString(model.EndTime, TimeStringType.Days, TimeStringType.Minutes, "{0}{1}"));
                tabManager.SetBadgeText(index, time);
            }
        }

        public void IgnoreRaycast(bool ignore)
        {
            // The flag is inverted: true stops the blocker group from receiving raycasts.
            blocker.blocksRaycasts = !ignore;
        }

#pragma warning disable 0649
        /// <summary>
        /// Sprites set in the inspector for the buttons' cost icons.
        /// </summary>
        [Serializable]
        public struct ItemSprites
        {
            public Sprite ingot;
            public Sprite point;
            public Sprite ticketBronze;
            public Sprite ticketSilver;
            public Sprite ticketGold;
            public Sprite ticketBronzeEvent;
            public Sprite ticketSilverEvent;
        }
#pragma warning restore 0649
    }
}
