/*
 * Drives the stage list of one tree part. OnInitialize picks the starting stage, builds one scroll
 * button per stage and binds the story stamina display, and OnLoadCompleted later wires the
 * stamina recover and OK buttons. The focused stage is held in currentStageModel and selectedId,
 * both updated by SetData and by button taps, and the part model's SelectedStageId is set to
 * match. Choosing a stage runs OnSelectStage, which checks the challenge limit and maximum
 * stamina, then either moves on to the friend selection scene or opens a popup. In two of the
 * three focus cases, the completion callback passed to OnInitialize runs from
 * GotoLastButtonPosition, one frame later.
 */
using VELBEVEX.Text;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Tree
{
    /// <summary>
    /// ステージ選択プレゼンター
    /// </summary>
    public class TreeStagePresenter : MonoBehaviour
    {
        [SerializeField]
        private TreeStageView view;

        [SerializeField]
        private VerticalLayoutGroup layoutGroup;
        [SerializeField]
        private RectTransform viewRect;

        [SerializeField]
        private TreeStageButton treeStageButtonPrefab;

        [SerializeField]
        private Menu.Popup.StaminaRecoverPopupPresenter staminaRecoverPrefab;
        [SerializeField]
        private Menu.Popup.SelectStaminaTicketsPopupPresenter selectStaminaTicketsPopupPrefab;
        [SerializeField]
        private Menu.Popup.SimpleYesNoPopupPresenter encourageLevelUpPopupPrefab;

        /// <summary>
        /// Manages the stage buttons in the scroll view; CreateStageButton calls Clear and Init
        /// before each rebuild.
        /// </summary>
        private ScrollAssistant<TreeStageButton> scroll = new ScrollAssistant<TreeStageButton>();

        /// <summary>
        /// Part whose stages are listed; its SelectedStageId is set to the focused stage each time
        /// the focus changes.
        /// </summary>
        private TreePartsModel selectedPartsModel;
        /// <summary>
        /// Stage shown in the right panel and checked by OnSelectStage and ToSallyChange; it is
        /// replaced through SetData.
        /// </summary>
        private TreeStageModel currentStageModel;

        private StaminaModel staminaModel;

        /// <summary>
        /// Id of the focused stage; a tap on the button with this id confirms the stage instead of
        /// reselecting it.
        /// </summary>
        private int selectedId;

        /// <summary>
        /// 初期化
        /// </summary>
        public void OnInitialize(TreePartsModel partsModel, Action onComplete)
        {
            this.selectedPartsModel = partsModel;
            // Prefers the stage recorded as last played in TreeModel, else the part's selected
            // stage; CreateStageButton later replaces it through SetData.
            this.currentStageModel = SingletonClass<TreeModel>.Instance.HasLastStage ? partsModel.LastStageModel : partsModel.SelectedStageModel;

            view.SallyRight.OnInitialized();
            // onComplete is handed down and runs only after the list's focus, and in most cases
            // its scroll position, are set.
            CreateStageButton(onComplete);

            staminaModel = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
            view.StaminaView.SetFuel(staminaModel);
            // Keeps the required stamina display current as stamina changes; the subscription ends
            // with this component.
            staminaModel.CurrentValueAsObservable.
            Subscribe(stamina =>
            {
                if (this.currentStageModel != null)
                {
                    view.SallyRight.SetNeedStamina(this.currentStageModel.NeedStamina, stamina);
                }
            }).AddTo(this);

            // The OK button starts enabled only if this stage can still be challenged;
            // OnSelectStage repeats the check and shows a warning otherwise.
            view.SetButtonActivity(currentStageModel.CanChallenge);
        }

        /// <summary>
        /// ロード完了時
        /// </summary>
        public void OnLoadCompleted()
        {
            // スタミナ回復
            view.SallyRight.OnLoadCompleted();
            view.StaminaView.RecoverButton.OnClickAsObservableWithTime(0.5f).
                Subscribe(_ =>
                {
                    // Below the recovery cap, the recovery popup opens with isAutomatically false;
                    // at the cap, only a message popup is shown.
                    if (!staminaModel.IsMaxRecovery)
                    {
                        ShowStaminaPopup(false);
                    }
                    else
                    {
                        PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Sally.SupplyOil), TextManager.Get(VELBEVEX.Text.Sally.OverOil));
                    }

                });

            // A tap on the OK button and a second tap on the focused stage button both end in
            // OnSelectStage.
            view.OkButton.Button().OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                OnSelectStage();
            });
        }

        private void OnSelectStage()
        {
            if (currentStageModel.CanChallenge)
            {
                // A stage that needs more stamina than the maximum can never be entered, e.g.
                // NeedStamina 30 with MaxValue 25. In that case a yes/no popup offers to switch to
                // the Achievement scene with a loading transition.
                if (this.currentStageModel.NeedStamina > this.staminaModel.MaxValue)
                {
                    Menu.Popup.SimpleYesNoPopupPresenter.Create(
                        encourageLevelUpPopupPrefab,
                        TextManager.Get(VELBEVEX.Text.Error.WarningTitle),
                        TextManager.Get(VELBEVEX.Text.Sally.LackLv),
                        () =>
                        {
                            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(
                                "Achievement",
                                null,
                                null,
                                false,
                                TransitionType.Loading);
                        });
                }
                else
                {
                    // Records the chosen stage in TreeModel before the stamina check and the scene
                    // change.
                    SingletonClass<TreeModel>.Instance.CurrentStageId = this.selectedId;
                    ToSallyChange();
                }                
            }
            else
            {
                // Reached when the stage's CanChallenge is false; shows the limit count warning.
                PopupWindowManager.Warning(
                TextManager.Get(VELBEVEX.Text.Tree.LimitCountOverMessage)
            );
            }
        }

        // バトルボタンを作成する
        private void CreateStageButton(Action onComplete)
        {
            // Clearing first lets the list be rebuilt without leftover buttons.
            scroll.Clear();
            scroll.Init(view.ScrollView, treeStageButtonPrefab, true);

            var stageList = selectedPartsModel.StageModelList;
            // Runs once per stage index; each button is bound to its stage model and starts
            // unfocused and enabled.
            scroll.Load(stageList.Count, (item, index) =>
            {
                var model = stageList[index];
                item.Initialize(model);
                item.ResetFocus();
                item.SetEnable(true);

                // Focus is chosen while the final index is set up, by searching scroll.Items for
                // the button to focus. The order of preference is the current stage id in
                // TreeModel (falling back to the first button when it is not found), then the last
                // played stage id, then a default.
                if (index == stageList.Count - 1)
                {
                    if (SingletonClass<TreeModel>.Instance.HasCurrentStage)
                    {
                        var button = scroll.Items.FirstOrDefault(stageButton => stageButton.Get.StageId == SingletonClass<TreeModel>.Instance.CurrentStageId);
                        if (button != null)
                        {
                            button.SetFocus(true);
                            selectedPartsModel.SelectedStageId = button.Get.StageId;
                            SetData(button.Get);
                        }
                        else
                        {
                            button = scroll.Items.First();
                            button.SetFocus(true);
                            selectedPartsModel.SelectedStageId = button.Get.StageId;
                            SetData(button.Get);
                        }
                    }
                    else if (SingletonClass<TreeModel>.Instance.HasLastStage)
                    {
                        var button = scroll.Items.FirstOrDefault(stageButton => stageButton.Get.StageId == SingletonClass<TreeModel>.Instance.LastStageId);
                        button.SetFocus(true);
                        selectedPartsModel.SelectedStageId = SingletonClass<TreeModel>.Instance.LastStageId;
                        SetData(button.Get);
                    }
                    else
                    {
                        // Default focus: a part not yet cleared focuses its last stage, otherwise
                        // its first; with 5 stages and NotCleared this is index 4.
                        var id = selectedPartsModel.State == TreeState.NotCleared ? stageList.Count - 1 : 0;
                        scroll.Items[id].SetFocus(true);
                        selectedPartsModel.SelectedStageId = stageList[id].StageId;
                        SetData(stageList[id]);
                    }

                    // Matches selectedId to the focus so that the next tap on that button confirms
                    // it.
                    selectedId = selectedPartsModel.SelectedStageId;
                    // Without a last stage, a part not yet cleared scrolls to the bottom before
                    // onComplete; otherwise onComplete runs at once.
                    if (!SingletonClass<TreeModel>.Instance.HasLastStage)
                    {
                        if (selectedPartsModel.State == TreeState.NotCleared)
                        {
                            GotoLastButtonPosition(()=>
                            {
                                onComplete();
                            });
                        }
                        else
                        {
                            onComplete();
                        }
                    }
                }
                

                // With a last stage, the list scrolls to that stage's row, and
                // GotoLastButtonPosition calls onComplete.
                if (SingletonClass<TreeModel>.Instance.HasLastStage && index == stageList.Count - 1)
                {
                        GotoLastButtonPosition(onComplete, true);
                }

                // A tap on the already focused stage confirms it; a tap on another stage clears
                // every button's focus, then makes that stage current.
                item.SetObserver(stageId =>
                {
                    if (selectedId == stageId)
                    {
                        OnSelectStage();
                    }
                    else
                    {
                        selectedId = stageId;
                        ResetDisp();
                        selectedPartsModel.SelectedStageId = stageId;
                        SetData(model);
                    }

                });
            });
        }

        /// <summary>
        /// Makes model the current stage, refreshes the right panel and redraws the needed stamina
        /// against the current stamina value.
        /// </summary>
        void SetData(TreeStageModel model)
        {
            currentStageModel = model;
            view.SallyRight.SetTreeData(model);
            if (currentStageModel != null)
            {
                view.SallyRight.SetNeedStamina(this.currentStageModel.NeedStamina, staminaModel.CurrentValue);
            }
        }

        void ToSallyChange()
        {
            // With enough stamina, the battle model is prepared and FriendModel.NextSceneName is
            // set to SallyConfirm before switching to SallyFriend; otherwise the recovery popup
            // opens with isAutomatically true.
            if (staminaModel.IsEnough(currentStageModel.NeedStamina))
            {
                SingletonClass<TreeModel>.Instance.SetBattleModel();
            FriendModel.NextSceneName = "SallyConfirm";
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("SallyFriend");
        }
        else
        {
                    ShowStaminaPopup(true);
        }
    }

        /// <summary>
        /// Resets focus and re-enables every loaded stage button; this runs before a newly tapped
        /// stage is made current.
        /// </summary>
        public void ResetDisp()
        {
            scroll.ForLoop((item, index) =>
            {
            item.ResetFocus();
            item.SetEnable(true);
        });
    }

    /// <summary>
    /// 描画を背面に移動する
    /// </summary>
    public void OnBackground ()
    {
        view.Canvas.sortingLayerName = "Background";
    }

    /// <summary>
    /// スタミナ回復ポップアップを表示
    /// </summary>
    private void ShowStaminaPopup(bool isAutomatically = true)
    {
        StaminaModel staminaModel = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
        ItemModel tiny = SingletonClass<ItemManager>.Instance.GetItemModel(global::Marine.ItemType.Usable, 1);
        ItemModel small = SingletonClass<ItemManager>.Instance.GetItemModel(global::Marine.ItemType.Usable, 2);
        ItemModel ingot = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
        bool isExistStaminaItem = false;

        // The ticket selection popup is used when usable item 1 or 2 is held in a positive
        // quantity; otherwise the ingot recovery popup is shown. A missing item model counts as
        // none held.
        isExistStaminaItem = (tiny != null && tiny.Quantity > 0) || (small != null && small.Quantity > 0);

        if (isExistStaminaItem)
        {
            Menu.Popup.SelectStaminaTicketsPopupPresenter.Create(selectStaminaTicketsPopupPrefab, tiny, small, staminaModel, isAutomatically);
        }
        else
        {
            Menu.Popup.StaminaRecoverPopupPresenter.Create(staminaRecoverPrefab, ingot, global::Marine.StaminaType.Story, isAutomatically);
        }
    }

    /// <summary>
    /// isRepeat true scrolls to the last played stage's row; false scrolls to the bottom. Both wait
    /// one frame and call onComplete before setting the position.
    /// </summary>
    public void GotoLastButtonPosition(Action onComplete,bool isRepeat = false)
    {
        if (isRepeat)
        {
            // Index of the last played stage in the stage list; FirstOrDefault yields 0 when it is
            // absent, so the top row is targeted.
            int targetIndex = selectedPartsModel.StageModelList.Select((item, index) => new { Value = item, Index = index }).
               Where(item => item.Value.StageId == SingletonClass<TreeModel>.Instance.LastStageId).Select(item => item.Index).FirstOrDefault();
            int maxNo = scroll.Items.Count;
            Observable.NextFrame().Subscribe(_ =>
            {
                onComplete();
                // Row pitch is the first button's height plus the layout spacing, and every row is
                // treated as having that height.
                float cellHeight = scroll.Items[0].Rect.sizeDelta.y + layoutGroup.spacing;
                float targetPos = cellHeight * targetIndex;
                float height = cellHeight * maxNo;
                float viewSize = viewRect.sizeDelta.y;

                // A ScrollRect's normalized position is 1 at the top and 0 at the bottom, so the
                // row offset is divided by the scrollable range and inverted. Example: rows of
                // 100, 10 items, viewport 400 and index 3 give 1 - 300/600 = 0.5.
                float pos = 1 - (targetPos / (height - viewSize));

                view.ScrollView.verticalNormalizedPosition = pos;
            });
        }
        else
        {
            Observable.NextFrame().Subscribe(_ =>
            {
                onComplete();
                // 0 is the bottom of the list, where the last stage sits.
                view.ScrollView.verticalNormalizedPosition = 0;
            });
        }
    }
}
}
