/*
 * Runs the expedition menu scene: it loads expedition data, builds the country tabs and area
 * buttons, and keeps the area panels in step with the selection. Selection state lives in the
 * ExpeditionModel singleton. This class writes the selected group and area ids there and reads the
 * selected area back through GetSelectedGroupModel. OnInitialize loads the data and wires the tabs
 * and area buttons, and OnLoadCompleted wires the footer buttons. Tab, area-button and footer
 * completion events all lead to SetSeaInformation, which redraws the panels, moves the
 * remaining-time subscription and fetches the group's map.
 */
using System;
using UnityEngine;
using UniRx;
using DG.Tweening;
using VELBEVEX;
using VELBEVEX.Network;
using VELBEVEX.Text;
using Marine.Menu.Home.Port.Expedition.Reward;

namespace Marine.Menu.Home.Port.Expedition
{
    /// <summary>
    /// 遠征マネジメントクラス
    /// </summary>
    public class ExpeditionManager : MenuSceneBase
    {
        /// <summary>
        /// 遠征画面のビュー
        /// </summary>
        [SerializeField]
        private ExpeditionView view;
        
        /// <summary>
        /// 地方タブの表示制御
        /// </summary>
        [SerializeField]
        private ExpeditionTabPresenter expeditionTabPresenter;

        /// <summary>
        /// 海域ボタンの表示制御
        /// </summary>
        [SerializeField]
        private ExpeditionButtonPresenter expeditionButton;

        /// <summary>
        /// 推奨艦隊の表示制御
        /// </summary>
        [SerializeField]
        private RecommendShipPresenter recommendShips;

        /// <summary>
        /// 戦果の表示制御
        /// </summary>
        [SerializeField]
        private ExpeditionRewardPresenter rewards;

        /// <summary>
        /// フッター(出撃制御)の表示制御
        /// </summary>
        [SerializeField]
        private ExpeditionFooterPresenter footer;

        /// <summary>
        /// 遠征のリザルト
        /// </summary>
        [SerializeField]
        private CommonReportPresenter result;

        /// <summary>
        /// 現在選択している海域のモデル
        /// </summary>
        ExpeditionSeaModel selectedSeaModel = null;
        
        /// <summary>
        /// 残り時間表示の購読
        /// </summary>
        IDisposable expeditionInfoTimerDisposable = null;

        /// <summary>
        /// シーン名
        /// </summary>
        public override string SceneName { get { return "Expedition"; } }

        /// <summary>
        /// Awake処理
        /// </summary>
        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // There is nothing to prepare at awake, so completion is reported at once.
            loadCompletedEvent();
        }

        /// <summary>
        /// シーン独自の初期化処理
        /// </summary>
        /// <param name="loadCompletedEvent">初期化が完了した時の通知用</param>
        /// <param name="errorEvent">初期化時にエラーが発生した時の通知用</param>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            
            // loadCompletedEvent is only called inside the success callback, so the scene finishes
            // loading only after the expedition data arrives; on an error it is not called.
            SingletonClass<ExpeditionModel>.Instance.Load(
                () => { 
                var groupModel = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel();

                view.SetFleetCount(groupModel.GetExpeditingFleetCount(),groupModel.MaxFleetCount);

                // Area button clicks go to ExpeditionButtonPushed and button refreshes go to
                // OnButtonRefreshed; both end in SetSeaInformation.
                expeditionButton.OnInitilize(groupModel,ExpeditionButtonPushed,OnButtonRefreshed);

                selectedSeaModel = groupModel.GetSelectedAreaModel();

                // The footer receives this scene's report presenter, so give-up and report results
                // open in it.
                footer.SetResult(result);

                expeditionTabPresenter.OnInitialize();
                // The tab starts on the group id held by the model; Load sets this to the first
                // group when none was chosen before.
                expeditionTabPresenter.SetTabIndex(SingletonClass<ExpeditionModel>.Instance.SelectedGroupId);
                // 国変更時のイベントを登録
                expeditionTabPresenter.OnCountryChangeAsObservable.Subscribe(countryId => {
                    SelectCountry(countryId);
                });

                loadCompletedEvent();
            }, 
            (NetworkException ex) => {
                if (ex.ErrorLevel == ErrorLevel.Others) {
                    PopupWindowManager.NetworkError(
                        ex.Message,
                        () => {
                            MenuManager.Instance.BackMenu();
                        }
                    );
                }
            });
        }

        /// <summary>
        /// ロード完了後の処理
        /// </summary>
        protected override void OnLoadCompleted()
        {
            // 各ボタンの初期化
            footer.InitializeButtons(() => {
                // The fleet button moves to the ExpeditionFleet scene with a loading transition.
                MenuManager.Instance.ChangeScene("ExpeditionFleet", null, null, false, TransitionType.Loading);
            }, 
            () =>
            {
                // Runs after a shortcut, give-up or report succeeds. The selected area is re-read
                // from the model because the request just updated it.
                expeditionButton.RefreshSelectedButtonInfo();
                selectedSeaModel = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel().GetSelectedAreaModel();
                SetSeaInformation(selectedSeaModel);
            });
        }

        /// <summary>
        /// ヘッダーのタイトルを変更する
        /// </summary>
        protected override void OnChangeHeader()
        {
            MenuCommon.Instance.Header.ChangeTitle(
                TextManager.Get(VELBEVEX.Text.HeaderTitle.Expedition),
                false
            );
        }
        
        /// <summary>
        /// 画面遷移完了したら呼ばれるイベント
        /// </summary>
        protected override void OnTransitionAnimeCompleted()
        {
            // The expedition manual popup is requested once the screen transition has finished.
            PopupWindowManager.Manual(ManualType.Expedition);
        }

        /// <summary>
        /// 国タブが選択された時
        /// </summary>
        /// <param name="countryId"></param>
        private void SelectCountry(int countryId)
        {
            // The group id is stored first because GetSelectedGroupModel reads it. The area
            // buttons and fleet count are then rebuilt for the new group.
            SingletonClass<ExpeditionModel>.Instance.SetSelectGroupID(countryId);
            var groupModel = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel();
            selectedSeaModel = groupModel.GetSelectedAreaModel();
            expeditionButton.OnInitilize(groupModel, ExpeditionButtonPushed, OnButtonRefreshed);
            view.SetFleetCount(groupModel.GetExpeditingFleetCount(), groupModel.MaxFleetCount);

            // The panels are only redrawn when the new group returns a selected area, since
            // SetSeaInformation reads the model's fields directly.
            if(selectedSeaModel!= null) SetSeaInformation(selectedSeaModel);
        }

        /// <summary>
        /// 海域情報の各部門に反映させる
        /// </summary>
        /// <param name="model"></param>
        private void SetSeaInformation(ExpeditionSeaModel model)
        {
            var groupModel = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel();
            view.SetFleetCount(groupModel.GetExpeditingFleetCount(), groupModel.MaxFleetCount);
            view.ExpeditionAreaNameText.text = model.Name;
            view.RecommendCapability.text = string.Format("{0}", model.RecommendedCapability);
            footer.ChangefooterState(model.ExpeditionState);
            view.SetRepeat(model.IsConsecutive, model.CompletedCount);
            view.SetExpeditionState(model.ExpeditionState);

            // The previous area's countdown subscription is disposed so it no longer writes into
            // the shared Timer text once another area is shown.
            if (expeditionInfoTimerDisposable != null)
            {
                expeditionInfoTimerDisposable.Dispose();
                expeditionInfoTimerDisposable = null;
            }
            

            // The subscription is kept so the next call can dispose it.
            expeditionInfoTimerDisposable = model.CounterTimer.SubscribeToText(view.Timer);
            recommendShips.Create(model);
            rewards.Create(model);

            // 海域情報の反映
            view.HideExpeditionAreaMap();

            // The map is looked up by the selected group id and drawn for the selected area id. It
            // is hidden just before this, so an old map is not shown while a download is pending
            // or after a failed load.
            SingletonClass<ExpeditionModel>.Instance.ObtainAreaMapData(
                SingletonClass<ExpeditionModel>.Instance.SelectedGroupId,
                (mapData) => 
                {
                    // 地図の更新
                    view.UpdateAreaMap(mapData, SingletonClass<ExpeditionModel>.Instance.SelectedAreaId);
                }
            );
        }

        /// <summary>
        /// 各ボタンを押した時に処理される
        /// </summary>
        /// <param name="expeditionId"></param>
        private void ExpeditionButtonPushed(int expeditionId)
        {
            var groupModel = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel();
            // The area id is stored before GetSelectedAreaModel is read, so the panels show the
            // clicked area. The button highlight is moved afterwards.
            SingletonClass<ExpeditionModel>.Instance.SetSelectedAreaId(expeditionId);
            SetSeaInformation(groupModel.GetSelectedAreaModel());
            expeditionButton.RefreshSelectedButton(expeditionId);
        }

        /// <summary>
        /// ボタンが更新された時に各情報を表示する
        /// </summary>
        private void OnButtonRefreshed()
        {
            // The selected area is read again here rather than taken from selectedSeaModel.
            var groupModel = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel();
            SetSeaInformation(groupModel.GetSelectedAreaModel());
        }
    }
}
