/*
 * Drives the stage selection screen of one area. Initialize fills in the title and completion
 * rate, builds the stage button list, and binds the story stamina model. OnLoadCompleted, called
 * later, wires the sortie and consecutive sortie buttons. The selected stage is shared state:
 * SetData and the button handlers set stageModel and selectedStageId, and every stamina check,
 * button enable state and sortie request reads them. Single sorties go through the friend
 * selection scene, while consecutive sorties call SallyModelManager directly and show a report.
 * Both fall back to stamina recovery or warning popups when a rule is not met.
 */
namespace Marine.Menu.Stage.Area
{
    using System.Linq;
    using UnityEngine;
    using Marine.Menu.Popup;
    using Marine.Menu.Sally;
    using Marine.Menu.Sally.Popup;
    using UniRx;
    using Marine.Menu.Stage.Sea;
    using Marine.Menu.Stage.World;
    using UnityEngine.UI;
    using System;
    using VELBEVEX.Network;
    using VELBEVEX.Text;

    /// <summary>
    /// エリア画面のプレゼンター
    /// </summary>
    public class AreaPresenter : MonoBehaviour
    {
        /// <summary>
        /// AreaView
        /// </summary>
        [SerializeField]
        private AreaView view;

        /// <summary>
        /// 縦並びレイアウト
        /// </summary>
        [SerializeField]
        private VerticalLayoutGroup layoutGroup;

        /// <summary>
        /// ViewRect
        /// </summary>
        [SerializeField]
        private RectTransform viewRect;

        /// <summary>
        /// ScrollAssistant
        /// </summary>
        private ScrollAssistant<AreaStageButton> scroll = new ScrollAssistant<AreaStageButton>();

        /// <summary>
        /// リザルト
        /// </summary>
        [SerializeField]
        private CommonReportPresenter resultPresenter;

        /// <summary>
        /// AreaMakerButton
        /// </summary>
        [SerializeField]
        private AreaStageButton areaStageButtonPrefab;

        /// <summary>
        /// Recovery popup shown when the player holds neither stamina ticket; it receives the ingot
        /// item model.
        /// </summary>
        [SerializeField]
        private StaminaRecoverPopupPresenter staminaRecoverPrefab;

        /// <summary>
        /// Ticket choice popup shown when the half or the full story stamina ticket has a positive
        /// quantity.
        /// </summary>
        [SerializeField]
        private SelectStaminaTicketsPopupPresenter selectStaminaTicketsPopupPrefab;

        /// <summary>
        /// ConsecutiveButton
        /// </summary>
        [SerializeField]
        private ConsecutivePopupPresenter consecutivePopupPrefab;

        /// <summary>
        /// ランクが足りないポップアップ
        /// </summary>
        [SerializeField]
        private LackVipPopupPresenter lackVipPopupPrefab;

        /// <summary>
        /// 連続出撃上限数が足りないポップアップ
        /// </summary>
        [SerializeField]
        private SimplePopupPresenter consecutiveLimitPopupPrefab;

        /// <summary>
        /// Yes/no popup raised when a stage needs more stamina than the maximum; choosing yes
        /// changes to the "Achievement" scene.
        /// </summary>
        [SerializeField]
        private SimpleYesNoPopupPresenter encourageLevelUpPopupPrefab;

        /// <summary>
        /// エリアモデル
        /// </summary>
        private AreaModel currentAreaModel = null;

        /// <summary>
        /// ステージモデル
        /// </summary>
        private AreaStageModel stageModel = null;

        /// <summary>
        /// スタミナモデル
        /// </summary>
        private StaminaModel staminaModel = null;

        /// <summary>
        /// リストに並ぶ選択できるエリアのID
        /// </summary>
        private int selectedStageId = 1;

        /// <summary>
        /// エリアの難易度
        /// </summary>
        private AreaDifficulty currentDifficulty = AreaDifficulty.Normal;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="difficulty">海域の難易度</param>
        /// <param name="areaModel">難易度モデル</param>
        /// <param name="onComplete">リストが出来たら</param>
        public void Initialize(AreaDifficulty difficulty, AreaModel areaModel, Action onComplete)
        {
            this.currentDifficulty = difficulty;
            this.currentAreaModel = areaModel;
            this.view.Title.text = this.currentAreaModel.AreaName;
            // The completion rate is shown as a whole percent; for example, 85 gives "85%".
            this.view.Suppress.text = string.Format("{0}%", this.currentAreaModel.CompletedRate);

            // 敵戦力を見るボタン
            this.view.SallyRight.OnInitialized();

            // リスト作成
            this.CreateStageButton(onComplete);

            this.staminaModel = GameModel.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
            this.view.StaminaView.SetFuel(this.staminaModel);

            this.staminaModel.CurrentValueAsObservable
                .Subscribe(stamina =>
                {
                    // A stamina change updates the display only after a stage has been selected.
                    // The OK button is enabled only when current stamina covers the stage's need.
                    if (this.stageModel != null)
                    {
                        this.view.SallyRight.SetNeedStamina(this.stageModel.NeedStamina, stamina);
                        this.view.OkButton.Enable = this.staminaModel.IsEnough(this.stageModel.NeedStamina);
                    }
                }).AddTo(this);

            this.view.StaminaView.RecoverButton.OnClickAsObservableWithTime()
            .Subscribe(_ =>
            {
                // The recover button passes isAutomatically false, while the sortie paths use the
                // default of true. When recovery is already at its maximum, a message popup opens
                // instead.
                if (!this.staminaModel.IsMaxRecovery)
                {
                    this.ShowStaminaPopup(false);
                }
                else
                {
                    PopupWindowManager.Open(
                        TextManager.Get(VELBEVEX.Text.Sally.SupplyOil),
                        TextManager.Get(VELBEVEX.Text.Sally.OverOil));
                }
            });
        }

        /// <summary>
        /// Loadが終わったタイミング
        /// </summary>
        public void OnLoadCompleted()
        {
            // The handlers below read stageModel directly, so a stage must have been chosen, by
            // the list build or by a tap, before either button is pressed.
            this.view.SallyRight.OnLoadCompleted();

            // 出撃ボタン
            this.view.OkButton.Button().OnClickAsObservableWithTime().Subscribe(_ => { this.OnSelectStage(); });

            // 連続出撃ボタン
            this.view.ConsecutiveButton.Button()
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    // The checks run in a fixed order, and the first one that fails decides the
                    // popup. The order is: need above maximum stamina, missing VIP rank for
                    // consecutive sorties, stage not yet cleared, no consecutive count left, then
                    // too little current stamina.
                    if (this.stageModel.NeedStamina > this.staminaModel.MaxValue)
                    {
                        // 係数以上無ければ  戦力UPをすすめるポップを展開
                        SimpleYesNoPopupPresenter.Create(
                            this.encourageLevelUpPopupPrefab,
                            TextManager.Get(VELBEVEX.Text.Error.WarningTitle),
                            TextManager.Get(VELBEVEX.Text.Sally.LackLv),
                            () => { MenuManager.Instance.ChangeScene("Achievement"); });
                    }
                    else if (!SallyModelManager.Instance.CanConsecutive)
                    {
                        this.OpenLackVipLv(SallyModelManager.Instance.ConsecutiveVipRank);
                    }
                    else if (!this.stageModel.IsCleared)
                    {
                        PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Sally.ConsecutiveWarning));
                    }
                    else if (SallyModelManager.Instance.ConsecutiveCount == 0)
                    {
                        this.CreateConsecutiveLimitPopup();
                    }
                    else if (!this.staminaModel.IsEnough(this.stageModel.NeedStamina))
                    {
                        this.ShowStaminaPopup();
                    }
                    else
                    {
                        // The battle model and stage Id are stored before the confirmation popup
                        // opens, so they are already set when the request runs.
                        WorldModel.Instance.SetBattleModel(this.currentAreaModel, this.selectedStageId);
                        WorldModel.Instance.SelectedStageId = this.selectedStageId;

                        // 連続出撃回数
                        int consecutiveCount = this.staminaModel.CurrentValue / this.stageModel.NeedStamina;

                        // The number of runs is what current stamina allows, capped at five. For
                        // example, 47 stamina at 10 per run gives 4 runs costing 40, while 80
                        // stamina gives 8, which is capped to 5 runs costing 50.
                        if (consecutiveCount > 5)
                        {
                            // 5回を超える場合は  5回分のスタミナを計算
                            consecutiveCount = 5;
                        }

                        var stamina = consecutiveCount * this.stageModel.NeedStamina;
                        ConsecutivePopupPresenter.Create(
                            this.consecutivePopupPrefab,
                            this.staminaModel,
                            stamina,
                            consecutiveCount,
                            () =>
                            {
                                // Confirming sends the continuous play request for the area's
                                // quest and the selected stage. On success the consecutive button
                                // and the fuel gauge are refreshed, and the report opens only when
                                // results came back. A failure is only logged.
                                SallyModelManager.Instance.QuestContinuousPlay(
                                    this.currentAreaModel.QuestId,
                                    this.selectedStageId,
                                    consecutiveCount,
                                    () =>
                                    {
                                        this.CheckConsecutive();
                                        this.view.StaminaView.SetFuel(this.staminaModel);
                                        if (SallyModelManager.Instance.HasConsecutiveResult)
                                        {
                                            this.resultPresenter.Open(
                                                this.view.SallyRight.GetBattleTitle(),
                                                SallyModelManager.Instance.ConsecutiveResultList);
                                        }
                                    },
                                    (NetworkException error) => { Debug.Log(error.Message); });
                            });
                    }
                });
        }

        /// <summary>
        /// ステージを選んだ時
        /// </summary>
        private void OnSelectStage()
        {
            // When the stage needs more than the maximum stamina, no sortie is attempted and the
            // yes/no popup offers the "Achievement" scene. Otherwise the stamina check in
            // ToSallyChange decides what happens.
            if (this.stageModel.NeedStamina > this.staminaModel.MaxValue)
            {
                // スタミナ最大値以下でなければ
                SimpleYesNoPopupPresenter.Create(
                    this.encourageLevelUpPopupPrefab,
                    TextManager.Get(VELBEVEX.Text.Error.WarningTitle),
                    TextManager.Get(VELBEVEX.Text.Sally.LackLv),
                    () => { MenuManager.Instance.ChangeScene("Achievement"); });
            }
            else
            {
                this.ToSallyChange(this.selectedStageId);
            }
        }

        /// <summary>
        /// 難易度ごとのエリアボタンの表示処理
        /// </summary>
        /// <param name="onComplete">生成処理後のCallBack</param>
        private void CreateStageButton(System.Action onComplete)
        {
            // The scroll is cleared and initialised again on each call, then loaded with one
            // button per stage.
            this.scroll.Clear();
            this.scroll.Init(this.view.Scroll, this.areaStageButtonPrefab, true);

            // Buttons index into this array of StageList values, so the focus index below is a
            // position in the array, not a stage Id.
            var stageList = this.currentAreaModel.StageList.Values.ToArray();
            int focusTargetIndex;

            // The last stage is focused only when its Id is at most the number of stages, and the
            // index is that Id minus 1. Any other case falls back to the area state.
            if (WorldModel.Instance.HasLastStage && WorldModel.Instance.LastStageId <= stageList.Length)
            {
                // 最後に出撃したステージにフォーカス
                focusTargetIndex = WorldModel.Instance.LastStageId - 1;
            }
            else
            {
                // Without a usable last stage, an area that is not cleared focuses its last button
                // and any other state focuses the first. For example, 6 stages in an uncleared
                // area give index 5.
                focusTargetIndex = currentAreaModel.State == AreaState.NotCleared ? stageList.Length - 1 : 0;
            }

            this.scroll.Load(
                stageList.Length,
                (item, index) =>
                {
                    var model = stageList[index];
                    var areaId = this.currentAreaModel.AreaId;
                    item.Initialize(areaId, this.currentDifficulty, model);

                    // Every button starts unfocused and enabled. Only the button at
                    // focusTargetIndex gets focus and becomes the selected stage.
                    item.ResetFocus();
                    item.SetEnable(true);

                    if (index == focusTargetIndex)
                    {
                        item.SetFocus(true);
                        this.selectedStageId = model.Id;
                        this.SetData(areaId, model);

                        // onComplete has two sources. With no last stage, it runs from the focused
                        // button, after scrolling to the bottom when the area is not cleared. With
                        // a last stage, it runs from the final button's branch below, even when
                        // the last stage Id fell outside the list and the fallback index was used.
                        if (!WorldModel.Instance.HasLastStage)
                        {
                            if (this.currentAreaModel.State == AreaState.NotCleared)
                            {
                                this.GotoLastButtonPosition(() => { onComplete(); });
                            }
                            else
                            {
                                onComplete();
                            }
                        }
                    }

                    // This is triggered from the final index, so the scroll to the last sortied
                    // stage is requested once per load, with isRepeat set to true.
                    if (WorldModel.Instance.HasLastStage && index == stageList.Length - 1)
                    {
                        this.GotoLastButtonPosition(
                            () =>
                            {
                                onComplete();
                            }, true);
                    }

                    item.SetObserver(stageId =>
                    {
                        // Tapping the stage that is already selected starts the sortie flow.
                        // Tapping another stage clears focus on all buttons, then records the new
                        // Id and model. The button sets its own focus after this callback returns.
                        if (selectedStageId == stageId)
                        {
                            this.OnSelectStage();
                            return;
                        }

                        this.ResetDisp();
                        this.selectedStageId = stageId;
                        this.SetData(areaId, model);
                    });

                    // Names follow list position starting at 1; for example, index 0 becomes
                    // "AreaStageButton1".
                    item.name = "AreaStageButton" + (index + 1);
                });
        }

        /// <summary>
        /// 最終侵攻ステージを探して、ステージ画面を表示させます
        /// </summary>
        /// <param name="onComplete">スクロール移動後処理</param>
        /// <param name="isRepeat">連出撃画面から開いた場合はTrue</param>
        public void GotoLastButtonPosition(System.Action onComplete, bool isRepeat = false)
        {
            // Both branches wait one frame before acting, and each runs onComplete before it sets
            // the scroll position.
            if (isRepeat)
            {
                var targetNo = WorldModel.Instance.LastStageId - 1;
                var maxNo = this.scroll.Items.Count;
                Observable
                    .NextFrame()
                    .Subscribe(_ =>
                    {
                        onComplete();

                        var itemHeight = this.scroll.Items[0].Rect.sizeDelta.y;
                        var layoutSpacing = this.layoutGroup.spacing;
                        // Worked example: with LastStageId 4, targetNo is 3 and the offset spans 2
                        // rows. With rows 100 high, spacing 10, 10 items and a view 550 high, the
                        // position is 1 - 220 / (1100 - 550) = 0.6.
                        var offsetY = (itemHeight + layoutSpacing) * (targetNo - 1);
                        var totalHeight = (itemHeight + layoutSpacing) * maxNo;
                        var viewHeight = this.viewRect.sizeDelta.y;
                        var retNormalizedPosition = 1f - offsetY /
                            (totalHeight - viewHeight);

                        this.view.Scroll.verticalNormalizedPosition = retNormalizedPosition;
                    });
            }
            else
            {
                Observable
                    .NextFrame()
                    .Subscribe(_ =>
                    {
                        onComplete();
                        // A normalized position of 0 scrolls the vertical ScrollRect to its
                        // bottom.
                        this.view.Scroll.verticalNormalizedPosition = 0f;
                    });
            }
        }

        /// <summary>
        /// テキストボックスのデータをセットする
        /// </summary>
        /// <param name="areaId">エリアID</param>
        /// <param name="model">出撃海域データ</param>
        private void SetData(int areaId, AreaStageModel model)
        {
            // The model is stored first because the stamina subscription and CheckConsecutive both
            // read stageModel.
            this.stageModel = model;
            this.view.SallyRight.SetAreaData(areaId, model);

            if (this.stageModel != null)
            {
                this.view.SallyRight.SetNeedStamina(this.stageModel.NeedStamina, this.staminaModel.CurrentValue);
                this.view.OkButton.Enable = this.staminaModel.IsEnough(this.stageModel.NeedStamina);
            }

            this.CheckConsecutive();
        }

        /// <summary>
        /// 編成シーンへ
        /// </summary>
        /// <param name="stageId">ステージID</param>
        private void ToSallyChange(int stageId)
        {
            // With enough stamina, the battle model is set, the friend scene is told to continue
            // to "SallyConfirm", and the scene changes to "SallyFriend". The stage Id and stage
            // model are then stored on the shared singletons. Without enough stamina, the stamina
            // popup opens with the default isAutomatically of true.
            if (this.staminaModel.IsEnough(this.stageModel.NeedStamina))
            {
                // 出撃へ
                WorldModel.Instance.SetBattleModel(this.currentAreaModel, stageId);
                FriendModel.NextSceneName = "SallyConfirm";
                MenuManager.Instance.ChangeScene("SallyFriend");

                // ステージ番号
                WorldModel.Instance.SelectedStageId = stageId;

                // 経験値UPボーナス用
                SallyModelManager.Instance.SelectedAreaStageModel = this.stageModel;
            }
            else
            {
                this.ShowStaminaPopup();
            }
        }

        /// <summary>
        /// 連続出撃ボタンの出し分け
        /// </summary>
        private void CheckConsecutive()
        {
            // The consecutive button's state depends on whether the stage is cleared and whether
            // stamina covers one run. SallyModelManager combines these two facts with its own
            // consecutive data.
            var stamina = this.staminaModel.IsEnough(this.stageModel.NeedStamina);
            this.view.SetConsecutiveCount(
                SallyModelManager.Instance,
                SallyModelManager.Instance.IsReadyToConsecutive(this.stageModel.IsCleared, stamina));
        }

        /// <summary>
        /// ステージ変更時のほかステージの表示をリセットする
        /// </summary>
        public void ResetDisp()
        {
            // This only resets the display. selectedStageId and stageModel are left for the tap
            // handler to overwrite.
            this.scroll.ForLoop((item, _) =>
            {
                item.ResetFocus();
                item.SetEnable(true);
            });
        }

        /// <summary>
        /// バックグラウンドへ移行した際のイベントです
        /// </summary>
        public void OnBackground()
        {
            this.view.Canvas.sortingLayerName = "Background";
        }

        /// <summary>
        /// スタミナ回復ポップアップの表示
        /// </summary>
        /// <param name="isAutomatically">出撃時の回復に適応するかどうか</param>
        private void ShowStaminaPopup(bool isAutomatically = true)
        {
            var stamina = GameModel.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
            var halfTicket = ItemManager.Instance.GetItemModel(ImportantItem.UsableStoryStaminaTicketHalf);
            var allTicket = ItemManager.Instance.GetItemModel(ImportantItem.UsableStoryStaminaTicketAll);
            var ingot = ItemManager.Instance.GetItemModel(ImportantItem.IngotTotal);

            // A ticket counts only when its item model exists and its quantity is above zero. If
            // either ticket counts, the ticket choice popup opens; otherwise the ingot-based
            // recovery popup opens.
            bool hasTicket = (halfTicket != null && halfTicket.Quantity > 0) || (allTicket != null && allTicket.Quantity > 0);
            if (hasTicket)
            {
                SelectStaminaTicketsPopupPresenter.Create(
                    this.selectStaminaTicketsPopupPrefab,
                    halfTicket,
                    allTicket,
                    stamina,
                    isAutomatically);
            }
            else
            {
                StaminaRecoverPopupPresenter.Create(
                      this.staminaRecoverPrefab,
                      ingot,
                      StaminaType.Story,
                      isAutomatically);
            }
        }

        /// <summary>
        /// 足りないレベルのポップを表示
        /// </summary>
        /// <param name="requiredVipLv">必要なレベル</param>
        public void OpenLackVipLv(int requiredVipLv)
        {
            // The popup instance is destroyed when its window closes, and the popup's own callback
            // closes the window, so each call creates and disposes of a fresh copy.
            var popup = Instantiate(this.lackVipPopupPrefab);
            var window = PopupWindowManager.Open(popup, () => Destroy(popup.gameObject));
            popup.Initialize(
                TextManager.Get(VELBEVEX.Text.Sally.SallyRepeat),
                TextManager.Get(VELBEVEX.Text.Sally.LackVip),
                requiredVipLv,
                () => window.Close());
        }

        /// <summary>
        /// 海域の出撃上限ポップアップを生成
        /// </summary>
        private void CreateConsecutiveLimitPopup()
        {
            // Follows the same lifecycle as OpenLackVipLv: a fresh instance is destroyed on window
            // close, and its callback closes the window.
            var popup = Instantiate(this.consecutiveLimitPopupPrefab);
            var window = PopupWindowManager.Open(popup, () => Destroy(popup.gameObject));
            popup.Init(() =>
            {
                window.Close();
            });
        }
    }
}
