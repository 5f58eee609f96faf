/*
 * Drives the competition stage select screen. Initialize fills the scroll list from
 * CompetitionModelManager's StageList, selects the first stage, ties the stamina display and OK
 * button to story stamina, and shows the total contribution reward; OnLoadCompleted then wires the
 * OK button. Choosing a stage, by OK or by tapping the selected button again, leads to friend
 * selection, a level-up prompt, or a stamina recovery popup. stageModel and selectedStageId hold
 * the current choice and are shared by all of these paths.
 */
using System;
using System.Linq;
using VELBEVEX;
using VELBEVEX.Text;
using UnityEngine;
using UniRx;
using Marine.Menu.Popup;
using Marine.Menu.Sally;

namespace Marine.Menu.Competition {
    public class CompetitionStageSelectPresenter : MonoBehaviour
    {
        [SerializeField]
        private CompetitionStageSelectView view = default;

        [SerializeField]
        private CompetitionStageButton competitionStageButtonPrefab = default;

        [SerializeField]
        private StaminaRecoverPopupPresenter staminaRecoverPrefab = default;

        [SerializeField]
        private SelectStaminaTicketsPopupPresenter selectStaminaTicketsPopupPrefab = default;

        [SerializeField]
        private CompetitionRewardIcon itemPrefab= default;

        [SerializeField]
        private SimpleYesNoPopupPresenter encourageLevelUpPopupPrefab = default;


        private ScrollAssistant<CompetitionStageButton> scroll = new ScrollAssistant<CompetitionStageButton>();

        private CompetitionStageModel stageModel;
        private StaminaModel staminaModel;
        /// <summary>
        /// Id of the focused stage; replaced with the first stage's Id when the list is built.
        /// </summary>
        private int selectedStageId = 1;
        public void Initialize()
        {
            CreateStageButton();
            view.SallyRight.OnInitialized();
            
            staminaModel = GameModel.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);

            view.StaminaView.SetFuel(staminaModel);
            
            // Reruns on each stamina change, so the shown cost and the OK button's enabled state
            // follow the current value; nothing happens before a stage is selected. Disposed
            // together with this component.
            staminaModel.CurrentValueAsObservable
                .Subscribe(stamina =>
                {
                    if (stageModel != null)
                    {
                        view.SallyRight.SetNeedStamina(stageModel.NeedStamina, stamina);
                        view.OkButton.Enable = staminaModel.IsEnough(stageModel.NeedStamina);
                    }
                })
                .AddTo(this);

            view.StaminaView.RecoverButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    // At the recovery cap the recover button only shows a message; otherwise the
                    // popup opens with isAutomatically false.
                    if (!staminaModel.IsMaxRecovery)
                    {
                        // スタミナ回復ポップアップ
                        ShowStaminaPopup(false);
                    }
                    else
                    {
                        PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Sally.SupplyOil), TextManager.Get(VELBEVEX.Text.Sally.OverOil));
                    }
                });

            // 討伐報酬
            var currencyIcon = Instantiate(itemPrefab, view.ContributionRewardBase, false);
            // Needs the competition for the current CompetitionId to be loaded, or the lookup
            // throws.
            currencyIcon.Init(CompetitionModelManager.Instance.Competition.TotalContributionReward, true);
        }

        /// <summary>
        /// ボタン押下などのイベントを登録
        /// </summary>
        public void OnLoadCompleted() {
           
            view.SallyRight.OnLoadCompleted();
            
            // ステージ決定ボタン
            view.OkButton.Button()
                .OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    OnSelectStage();
                });
        }

        private void OnSelectStage()
        {
            // A cost above the stamina maximum can never be met by recovering, so the player is
            // offered the Achievement scene instead, e.g. cost 30 with maximum 25. Otherwise the
            // current-stamina check is left to ToSallyChange.
            if (stageModel.NeedStamina > staminaModel.MaxValue)
            {
                SimpleYesNoPopupPresenter.Create(
                    encourageLevelUpPopupPrefab,
                    TextManager.Get(VELBEVEX.Text.Error.WarningTitle),
                    TextManager.Get(VELBEVEX.Text.Sally.LackLv),
                    () =>
                    {
                        MenuManager.Instance.ChangeScene("Achievement");
                    }
                );
            }
            else
            {
                ToSallyChange(selectedStageId);
            }
        }

        /// <summary>
        /// ステージボタンを生成する
        /// </summary>
        private void CreateStageButton()
        {
            scroll.Clear();
            scroll.Init(view.ScrollView, competitionStageButtonPrefab, true);

            var dailyId = TimeManager.Instance.GetCurrentDateTime().DayOfWeek.GetHashCode();
            var currentStageModels = CompetitionModelManager.Instance.StageList.Values.ToArray();

            // Runs once per stage index; each button is initialized, unfocused and enabled, and
            // only index 0 is focused and becomes the selection.
            scroll.Load(currentStageModels.Length, (item, index) => {
                var model = currentStageModels[index];
                item.Initialize(dailyId, model);
                item.ResetFocus();
                item.SetEnable(true);
                if (index == 0)
                {
                    item.SetFocus(true);
                    selectedStageId = model.Id;
                    SetData(dailyId, model);
                }
                item.SetObserver((stageId) => {
                    // A tap on the already selected stage acts like OK; a tap on another stage
                    // clears all focus, records its Id and shows its data, and the button then
                    // refocuses itself.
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

                // Names follow display order starting at 1, e.g. index 0 becomes
                // CompetitionStageButton1.
                item.name = "CompetitionStageButton" + (index + 1);
            });
        }

        /// <summary>
        /// 遷移先の情報を表示
        /// </summary>
        /// <param name="dailyId"></param>
        /// <param name="model"></param>
        private void SetData(int dailyId, CompetitionStageModel model)
        {
            // Becomes the stage used by the stamina subscription, OnSelectStage and ToSallyChange.
            stageModel = model;
            view.SallyRight.SetCompetitionData(model);
            view.MaxContribution.text = string.Format("{0}", model.ExpectGetContributionPoint);
            if (stageModel != null)
            {
                view.SallyRight.SetNeedStamina(stageModel.NeedStamina, staminaModel.CurrentValue);
                view.OkButton.Enable = staminaModel.IsEnough(stageModel.NeedStamina);
            }
        }


        /// <summary>
        /// サリーの装備選択へ遷移
        /// </summary>
        /// <param name="stageId"></param>
        private void ToSallyChange(int stageId)
        {
            // With enough stamina, the battle model gets the competition and stage, and friend
            // selection opens with SallyConfirm set as the scene after it; otherwise the recovery
            // popup opens with isAutomatically true.
            if (staminaModel.IsEnough(stageModel.NeedStamina))
            {
                CompetitionModelManager.Instance.SetBattleModel(CompetitionModelManager.Instance.Competition.Id, stageModel);
                FriendModel.NextSceneName = "SallyConfirm";
                MenuManager.Instance.ChangeScene("SallyFriend");
            }
            else
            {
                ShowStaminaPopup();
            }
        }

        public void ResetDisp()
        {
            // Only focus and enabled state are reset; selectedStageId and stageModel are left for
            // the caller to replace.
            scroll.ForLoop((item, index) => {
                item.ResetFocus();
                item.SetEnable(true);
            });
        }

        public void OnBackground() {
            view.Canvas.sortingLayerName = "Background";
        }


        // スタミナ回復用のポップアップを表示する
        private void ShowStaminaPopup(bool isAutomatically = true)
        {
            var staminaModel = GameModel.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);

            var itemTicketSmall = ItemManager.Instance.GetItemModel(ItemType.Usable, 1);
            var itemTicketBig = ItemManager.Instance.GetItemModel(ItemType.Usable, 2);
            var itemStamina = ItemManager.Instance.GetItemModel(ImportantItem.IngotTotal);

            // Either ticket with a positive quantity selects the ticket popup, and a missing item
            // counts as none. Without tickets, the recovery popup uses the IngotTotal item for
            // story stamina.
            var isTicketCount = (itemTicketSmall != null && itemTicketSmall.Quantity > 0) || (itemTicketBig != null && itemTicketBig.Quantity > 0);
            if (isTicketCount)
            {
                SelectStaminaTicketsPopupPresenter.Create(selectStaminaTicketsPopupPrefab, itemTicketSmall, itemTicketBig, staminaModel, isAutomatically);
            }
            else
            {
                StaminaRecoverPopupPresenter.Create(staminaRecoverPrefab, itemStamina, StaminaType.Story, isAutomatically);
            }
        }
    }
}
