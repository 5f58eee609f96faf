/*
 * Drives the daily stage selection screen: it builds one scroll button per daily stage, preselects
 * one, and routes the OK and consecutive buttons to a scene change, a server-side continuous play,
 * or one of several popups. Initialize builds the buttons and wires the stamina display, and
 * OnLoadCompleted wires the play buttons afterwards. The selected stage is held in two fields,
 * selectedStageId and stageModel, which SetData and the button observers keep together. Most
 * handlers read both fields along with the story staminaModel, and stamina sufficiency is checked
 * again at each step because stamina can change while the screen is open.
 */
namespace Marine.Menu.Daily
{
    using System;
    using System.Linq;
    using UnityEngine;
    using UniRx;
    using UnityEngine.UI;
    using Marine.Menu.Sally;
    using VELBEVEX.Text;
    using Marine.Menu.Stage.Sea;
    using Marine.Menu.Popup;
    using Marine.Menu.Sally.Popup;
    using VELBEVEX.Network;

    public class DailyStageSelectPresenter : MonoBehaviour
    {
        [SerializeField]
        DailyStageSelectView view;

        [SerializeField]
        CommonReportPresenter resultPresenter;

        [SerializeField]
        DailyStageButton dailyStageButtonPrefab;

        [SerializeField]
        StaminaRecoverPopupPresenter staminaRecoverPrefab;

        [SerializeField]
        SelectStaminaTicketsPopupPresenter selectStaminaTicketsPopupPrefab;

        [SerializeField]
        ConsecutivePopupPresenter consecutivePopupPrefab;

        [SerializeField]
        LackVipPopupPresenter lackVipPopupPrefab;

        [SerializeField]
        SimplePopupPresenter consecutiveLimitPopupPrefab;

        [SerializeField]
        SimpleYesNoPopupPresenter encourageLevelUpPopupPrefab;

        /// <summary>
        /// Currently selected stage; it is null until SetData runs, so the stamina subscription
        /// skips its update until then.
        /// </summary>
        private DailyStageModel stageModel;

        ScrollAssistant<DailyStageButton> scroll = new ScrollAssistant<DailyStageButton>();
        /// <summary>
        /// Id of the focused stage; clicking a button with this id again confirms that stage
        /// instead of changing the selection.
        /// </summary>
        int selectedStageId = 1;
        /// <summary>
        /// Story stamina, assigned in Initialize and read by every handler that compares against
        /// NeedStamina.
        /// </summary>
        StaminaModel staminaModel;

        //---------------------------------------
        // 初期化
        //---------------------------------------
        public void Initialize()
        {
            CreateStageButton();

            view.SallyRight.OnInitialized();

            staminaModel = GameModel.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
            view.StaminaView.SetFuel(staminaModel);

            // Re-evaluates the need-stamina text and the OK button each time stamina changes, so
            // affordability follows recoveries made while the screen is open.
            staminaModel.CurrentValueAsObservable.Subscribe(stamina =>
            {
                if (stageModel != null)
                {
                    view.SallyRight.SetNeedStamina(stageModel.NeedStamina, stamina);
                    view.OkButton.Enable = staminaModel.IsEnough(stageModel.NeedStamina);
                }
            }).AddTo(this);

            //スタミナ回復ボタン
            view.StaminaView.RecoverButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // Recovery is offered only below the recovery cap; at the cap only an
                // informational popup opens. This path passes false for isAutomatically, while the
                // blocked-play paths use true.
                if (!staminaModel.IsMaxRecovery)
                {
                    ShowStaminaPopup(false);
                }
                else
                {
                    //超過回復なのでポップアップは出さない。
                    PopupWindowManager.Open(TextManager.Get(Sally.SupplyOil), TextManager.Get(Sally.OverOil), null, false);
                }
            });
        }

        public void OnLoadCompleted()
        {
            view.SallyRight.OnLoadCompleted();

            //あそぶボタン
            view.OkButton.Button().OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ => OnSelectStage());

            ///連続赴戦ボタン
            view.ConsecutiveButton.Button().OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    //赴戦要求レベルが自身の上限レベルを超えている場合はポップアップを表示しして戻る
                    if (this.stageModel.NeedStamina > this.staminaModel.MaxValue)
                    {
                        // First guard: a stage whose NeedStamina exceeds MaxValue can never be
                        // afforded, so the player is offered a jump to the Achievement scene. The
                        // guards after this one check VIP rank, cleared state, remaining run count
                        // and current stamina, in that order, and each returns after opening its
                        // popup.
                        SimpleYesNoPopupPresenter.Create(encourageLevelUpPopupPrefab,
                            TextManager.Get(Error.WarningTitle),
                            TextManager.Get(Sally.LackLv),
                            () => SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Achievement")
                        );
                        return;
                    }
                    //VIPレベルが足りないので赴戦不可
                    if (!SallyModelManager.Instance.CanConsecutive)
                    {
                        OpenLackVipLv(SallyModelManager.Instance.ConsecutiveVipRank);
                        return;
                    }

                    //赴戦クリア済でないので赴戦不可
                    if (!stageModel.IsCleared)
                    {
                        PopupWindowManager.Error(TextManager.Get(Sally.ConsecutiveWarning), null);
                        return;
                    }
                    // 赴戦回数がゼロ（上限に達している）
                    if (SallyModelManager.Instance.ConsecutiveCount == 0)
                    {
                        CreateConsecutiveLimitPopup();
                        return;
                    }

                    //スタミナが足りないとき
                    if (!staminaModel.IsEnough(stageModel.NeedStamina))
                    {
                        ShowStaminaPopup(true);
                        return;
                    }

                    // The run count is how many full stamina costs the current stamina covers,
                    // using integer division. For example, 37 stamina at 8 per run gives 4 runs,
                    // while 100 at 8 gives 12, which the next check caps at 5.
                    int consecutiveCount = staminaModel.CurrentValue / stageModel.NeedStamina;
                    //赴戦回数上限数(5)
                    if(consecutiveCount > 5)
                    {
                        consecutiveCount = 5;
                    }
                    // Total cost is runs times cost, so 37 stamina at 8 per run uses 32 and the
                    // remaining 5 stays unspent; in the capped case 40 is used.
                    int useStamina = consecutiveCount * stageModel.NeedStamina;
                    ConsecutivePopupPresenter.Create(consecutivePopupPrefab, staminaModel, useStamina, consecutiveCount,
                        () =>
                        {
                            // The request is sent only when the confirmation popup's callback
                            // fires; it carries the daily id, the selected stage id and the capped
                            // run count.
                            SallyModelManager.Instance.DailyContinuousPlay(DailyModelManager.Instance.DailyId, selectedStageId, consecutiveCount,
                                () =>
                                {
                                    // On success, the consecutive button and the stamina gauge are
                                    // refreshed so they show values after the run.
                                    CheckConsecutive();
                                    view.StaminaView.SetFuel(staminaModel);

                                    //結果を表示
                                    if (SallyModelManager.Instance.HasConsecutiveResult)
                                    {
                                        // The results popup opens only when the manager reports
                                        // results, and its title comes from the right panel's
                                        // battle title.
                                        resultPresenter.Open(view.SallyRight.GetBattleTitle(), SallyModelManager.Instance.ConsecutiveResultList);
                                    }

                                },
                                (NetworkException error) =>
                                {
                                    // Network failures are only logged; no popup opens and no
                                    // state is reset here.
                                    Debug.Log(error.Message);
                                });
                        });

                });
        }

        private void OnSelectStage()
        {
            // Same unaffordable-stage check as the consecutive button; only stages within max
            // stamina go on to ToSallyChange.
            if (this.stageModel.NeedStamina > this.staminaModel.MaxValue)
            {
                SimpleYesNoPopupPresenter.Create(encourageLevelUpPopupPrefab,
                    TextManager.Get(Error.WarningTitle),
                    TextManager.Get(Sally.LackLv),
                    () => SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Achievement"));
            }
            else
            {
                ToSallyChange(selectedStageId);
            }
        }

        /// <summary>
        /// 画面上に並ぶ赴戦ボタンを作成
        /// </summary>
        private void CreateStageButton()
        {
            // Clears the scroll before Init and Load so the list is built from the current
            // StageList.
            scroll.Clear();
            scroll.Init(view.ScrollView, dailyStageButtonPrefab, true);

            int dailyId = DailyModelManager.Instance.DailyId;
            // Stages are copied to an array so the index passed to the load callback maps directly
            // onto stageList.
            DailyStageModel[] stageList = DailyModelManager.Instance.StageList.Values.ToArray();
            scroll.Load(stageList.Length, (item, index) =>
            {
                DailyStageModel model = stageList[index];
                item.Initialize(dailyId, model);
                item.ResetFocus();
                item.SetEnable(true);

                // Preselection waits for the last item so that scroll.Items holds every button
                // before the search. It picks the first button whose stage matches the saved
                // difficulty, or Normal when none is saved.
                if (index == stageList.Length - 1)
                {
                    AreaDifficulty targetDifficulty = DailyModelManager.Instance.HasDifficulty ?
                        DailyModelManager.Instance.Difficulty : AreaDifficulty.Normal;
                    DailyStageButton selected = scroll.Items.FirstOrDefault(button => button.Get.Difficulty == targetDifficulty);
                    selected.SetFocus(true);
                    selectedStageId = selected.Get.Id;
                    SetData(dailyId, selected.Get);
                }

                // 本選択
                item.SetObserver(stageId =>
                {
                    // A click on the already selected stage acts as confirmation through
                    // OnSelectStage. A click on another stage clears focus on all buttons and
                    // makes that stage current. Each observer captures its own model, so it sets
                    // its own stage.
                    if (selectedStageId == stageId)
                    {
                        OnSelectStage();
                    }
                    else
                    {
                        ResetDisp();
                        selectedStageId = stageId;
                        SetData(dailyId, model);
                    }
                });

                // GameObjects are named with 1-based indices, for example DailyStageButton1 for
                // index 0.
                item.name = "DailyStageButton" + (index + 1);
            });
        }

        private void SetData(int dailyId, DailyStageModel model)
        {
            // SetData is where the stage selection updates stageModel; the title is then looked up
            // in EventModelManager by dailyId.
            this.stageModel = model;

            //右側に赴戦先情報
            view.SallyRight.SetDailyData(model);

            //タイトル
            view.Title.text = EventModelManager.Instance.EventList[dailyId].Name;

            // Applies the new stage's need-stamina text and OK availability, using the same rule
            // as the stamina subscription.
            if (this.stageModel != null)
            {
                view.SallyRight.SetNeedStamina(this.stageModel.NeedStamina, this.staminaModel.CurrentValue);
                view.OkButton.Enable = this.staminaModel.IsEnough(this.stageModel.NeedStamina);
            }

            //赴戦関連
            CheckConsecutive();
        }

        private void ToSallyChange(int stageId)
        {
            // スタミナ足りてる
            if (staminaModel.IsEnough(stageModel.NeedStamina))
            {
                // Stores the chosen difficulty and battle model in DailyModelManager, whose
                // Difficulty CreateStageButton uses for its preselection.
                DailyModelManager.Instance.SaveDifficulty(stageModel.Difficulty);
                DailyModelManager.Instance.SetBattleModel(stageModel);
                // The friend scene is loaded first, with SallyConfirm set as the scene that
                // follows it.
                FriendModel.NextSceneName = "SallyConfirm";
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("SallyFriend");
            }
            else
            {
                // Low stamina opens the recovery flow with isAutomatically left at its default of
                // true.
                ShowStaminaPopup();
            }
        }

        private void CheckConsecutive()
        {
            // The consecutive button is enabled only when SallyModelManager approves, given this
            // stage's cleared state and current affordability; the remaining count is shown either
            // way.
            bool canPlay = staminaModel.IsEnough(stageModel.NeedStamina);
            view.SetConsecutiveCount(SallyModelManager.Instance, SallyModelManager.Instance.IsReadyToConsecutive(stageModel.IsCleared, canPlay));
        }

        public void ResetDisp()
        {
            // Clears focus on every button and re-enables them all; it does not focus any button.
            scroll.ForLoop((item, index) =>
            {
                item.ResetFocus();
                item.SetEnable(true);
            });
        }

        public void OnBackground()
        {
            // Moves this screen's canvas onto the Background sorting layer.
            view.Canvas.sortingLayerName = "Background";
        }

        private void ShowStaminaPopup(bool isAutomatically = true)
        {
            // Fetches story stamina again here instead of using the field.
            StaminaModel staminaModel = GameModel.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
            ItemModel itemModel = ItemManager.Instance.GetItemModel(ItemType.Usable, 1);
            ItemModel itemModel2 = ItemManager.Instance.GetItemModel(ItemType.Usable, 2);
            ItemModel importantItemModel = ItemManager.Instance.GetItemModel(ImportantItem.IngotTotal);
            // && binds tighter than ||, so hasItem is true when usable item 1 or usable item 2
            // exists with a quantity above zero.
            bool hasItem = itemModel != null && itemModel.Quantity > 0 || itemModel2 != null && itemModel2.Quantity > 0;
            if (hasItem)
            {
                // When a ticket is held, the ticket selection popup opens; otherwise the recovery
                // popup opens with the ingot total item.
                SelectStaminaTicketsPopupPresenter.Create(selectStaminaTicketsPopupPrefab, itemModel, itemModel2, staminaModel, isAutomatically);
            }
            else
            {
                StaminaRecoverPopupPresenter.Create(staminaRecoverPrefab, importantItemModel, StaminaType.Story, isAutomatically);
            }
        }


        /// <summary>
        /// VIPレベルが足りないことを通知するメッセージを表示
        /// </summary>
        public void OpenLackVipLv(int requiredVipLv)
        {
            // The popup instance is destroyed in the window's close callback, and the popup's own
            // button closes that window.
            LackVipPopupPresenter popup = Instantiate(lackVipPopupPrefab);
            PopupWindow window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
            });

            // window is assigned before Initialize, so the close lambda captures the opened
            // window.
            popup.Initialize(TextManager.Get(Sally.SallyRepeat), TextManager.Get(Sally.LackVip),
                             requiredVipLv,
                             () => window.Close());
        }
        /// <summary>
        /// 赴戦回数上限のポップアップを作成
        /// </summary>
        private void CreateConsecutiveLimitPopup()
        {
            // Same create, open and destroy-on-close pattern as OpenLackVipLv, shown when no
            // consecutive runs remain.
            SimplePopupPresenter popup = Instantiate(consecutiveLimitPopupPrefab);
            PopupWindow window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
            });

            popup.Init(() => window.Close());

        }
    }
}
