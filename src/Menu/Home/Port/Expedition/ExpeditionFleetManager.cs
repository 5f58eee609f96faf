/*
 * Runs the scene where the player picks a fleet for the currently selected expedition area and
 * sends it out, returns it early, or goes to fleet editing. Fleets are shown in a three-holder
 * carousel (previous, current, next) moved by drags and the arrow buttons; each move animates the
 * holders, then rebuilds them around the new selection through UpdateCurrentFleet.
 * selectedFleetIndex is the shared state: a one-based position into the list of fleets that have
 * ships, where position 1 is never dispatched. OnInitialize picks the first fleet before filling
 * the holders, and input is subscribed only in OnLoadCompleted.
 */
using UnityEngine;
using Unity.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using Marine.Menu;
using VELBEVEX.Text;
using VELBEVEX.Network;
using Marine.Menu.Home.Port.Expedition.Reward;

namespace Marine.Menu.Home.Port.Expedition
{
    public class ExpeditionFleetManager : MenuSceneBase
    {
        [SerializeField]
        private ExpeditionFleetView view;

        [SerializeField]
        private RecommendShipPresenter recommendShips;

        /// <summary>
        /// ShipIconMiddle_ExpeditionFleet
        /// </summary>
        [SerializeField]
        private ShipIconMiddle shipIconPrefab;

        /// <summary>
        /// ポップアップたち
        /// </summary>
        [SerializeField]
        private ExpeditionFleetPopupPresenter expeditionFleetPopup;

        [SerializeField]
        private ExpeditionRewardPresenter rewards;

        //--------------------
        // 派遣可能な艦隊       ※index = 0: 第1艦隊, 1: 第2艦隊, 2: 第3艦隊
        private int selectedFleetIndex = 1;
        /// <summary>
        /// Rebuilt on every access from fleets with at least one ship, so positions follow this
        /// filtered order, not fleet ids; the code assumes at least one such fleet exists.
        /// </summary>
        private List<FleetModel> ExpeditableFleetList
        {
            get { return SingletonClass<GameModel>.Instance.FleetModelList.Where(x => x.ShipList.Count() > 0).ToList(); }
        }
        /// <summary>
        /// One-based: position p reads list entry p - 1, as every lookup in this class does.
        /// </summary>
        private int SelectedFleetId
        {
            get { return ExpeditableFleetList[selectedFleetIndex - 1].Id; }
        }

        // 艦隊スワイプ
        private readonly int shipHolderWidth = 1230;
        /// <summary>
        /// Distance the center holder must be dragged for a release to change fleet; shorter drags
        /// spring back.
        /// </summary>
        private readonly int shipHolderSnapThreshold = 205;
        //1周にかける時間
        private readonly float swipeDuration = .3f;
        public override string SceneName { get { return "ExpeditionFleet"; } }
        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            loadCompletedEvent();
        }


        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // Must run before UpdateCurrentFleet below, which fills the holders from
            // selectedFleetIndex.
            DecideFirstFleetId();

            // Recommended capability, time and rewards come from the area selected in
            // ExpeditionModel, not from the fleet.
            var countryModel = ExpeditionModel.Instance.GetSelectedGroupModel();
            var seaModel = countryModel.GetSelectedAreaModel();

            recommendShips.Create(seaModel);
            view.ShowRecommendedInfo(seaModel.RecommendedCapability);
            view.ShowExpeditionTime(seaModel.ExpeditionSeconds);

            rewards.Create(seaModel);

            UpdateCurrentFleet();

            loadCompletedEvent();
        }

        protected override void OnLoadCompleted()
        {
            #region スワイプ
            // スワイプ開始の位置
            var swipeStartPosition = Vector2.zero;

            // スワイプ開始
            view.SwipeAreaButton.OnBeginDragAsObservable().Subscribe(eventData =>
            {
                swipeStartPosition = eventData.position;
            });

            // スワイプ中
            view.SwipeAreaButton.OnDragAsObservable().Subscribe(eventData =>
            {
                MoveShipHolders(eventData.position - swipeStartPosition);
                // The start is moved to the current position after each step, so each drag event
                // shifts the holders only by the distance since the previous event.
                swipeStartPosition = eventData.position;
            });


            // スワイプ終了
            view.SwipeAreaButton.OnEndDragAsObservable().Subscribe(eventData =>
            {
                SnapShipHolders();
            });
            #endregion

            // <
            view.LeftFleetButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                // The left arrow shows the previous fleet, so it uses the rightward slide.
                SwipeToRight();
            });

            // >
            view.RightFleetButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                SwipeToLeft();
            });

            // 派遣開始
            view.ExpeditionButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                DoExpedition(false);
            });

            // 連続遠征開始
            view.ConsecutiveExpeditionButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                // Consecutive expeditions need the player's VIP rank to be at least the required
                // rank; otherwise a popup shows the required level.
                if(ExpeditionModel.Instance.ConsecutiveVipRank <= GameModel.Instance.PlayerModel.VipRank)
                {
                    DoExpedition(true);
                }
                else
                {
                    this.expeditionFleetPopup.OpenLackVipLv(ExpeditionModel.Instance.ConsecutiveVipRank);
                }

            });

            // 即時帰還
            view.ShortcutButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                if(selectedFleetIndex == 1)
                {
                    // Error
                    PopupWindowManager.Warning("第1艦隊は派遣できません");
                    return;
                }

                // A fleet already assigned to a sea is passed with its own sea and fleet id 0;
                // otherwise the selected area and this fleet's id go to the popup. Either way
                // success returns to the previous menu.
                var expeditionSeaModel = ExpeditionModel.Instance.GetExpeditonSeaByFleetId(SelectedFleetId);
                if(expeditionSeaModel != null)
                {
                    expeditionFleetPopup.OpenUseChargeItemPopup(expeditionSeaModel, 0, false, ChangeToExpedition );
                }
                else
                {
                    var expeditionSeaModel2 = ExpeditionModel.Instance.GetSelectedGroupModel().GetSelectedAreaModel();
                    expeditionFleetPopup.OpenUseChargeItemPopup(expeditionSeaModel2, SelectedFleetId, false, ChangeToExpedition);
                }
            });

            // 艦隊編集へ
            view.EditFleetButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                ChangeToFleetEdit();
            });
        }

        #region 機能処理

        // ==遠征可能な艦隊リストから、一番最初に選択する艦隊を決定する==
        public void DecideFirstFleetId()
        {
            // 第1艦隊スキップ用
            selectedFleetIndex = 1;

            // Starts at list index 1 to skip the first fleet and picks the first idle one, storing
            // index + 1. E.g. fleets [A, B on expedition, C idle] give position 3; if none is idle
            // the position stays 1 and the dispatch buttons end up disabled.
            for(int i = 1; i < ExpeditableFleetList.Count; i++)
            {
                var fleet = ExpeditableFleetList[i];
                if(!fleet.Expedition.IsExpedition)
                {
                    // 遠征中ではない
                    selectedFleetIndex = i + 1;
                    break;
                }
            }
        }

        /// <summary>
        /// 派遣
        /// </summary>
        /// <param name="isConsecutive"></param>
        private void DoExpedition(bool isConsecutive)
        {
            var fleetModel = ExpeditableFleetList[selectedFleetIndex - 1];
            // Checks run in order: the first-fleet rule, then fleet cost against the player's
            // limit, then whether the fleet is already at a sea.
            if(selectedFleetIndex == 1)
            {
                PopupWindowManager.Warning(TextManager.Get(VELBEVEX.Text.Town.ExpeditionFleet1IsInvalid));
                return;
            }

            if(fleetModel.GetCost() > GameModel.Instance.PlayerModel.ContentsLimit.FleetCost)
            {
                PopupWindowManager.Warning(TextManager.Get(VELBEVEX.Text.Fleet.CostOver));
                return;
            }

            // 通知されずに完了していた時に勝手に完了処理をする
            var seaModel = ExpeditionModel.Instance.GetExpeditonSeaByFleetId(SelectedFleetId);
            // A fleet already at a sea gets the give-up popup instead of a new request; when it
            // completes the carousel is rebuilt so the fleet's state and buttons refresh.
            if(seaModel != null)
            {
                var countryModel = ExpeditionModel.Instance.GetGroupModelByAreaId(seaModel.ExpeditionId);
                expeditionFleetPopup.OpenGiveupPopup(seaModel, countryModel, (resultModel) =>
                {
                    UpdateCurrentFleet();
                });
            }
            else
            {
                var seaId = ExpeditionModel.Instance.SelectedAreaId;
                // Starts the selected area with this fleet in the normal state; success leaves the
                // scene, and an error of level Others shows a network error that also leaves it.
                ExpeditionModel.Instance.SendPatrolStartRequest(seaId, SelectedFleetId, isConsecutive, ExpeditionShortcutState.Normal, () =>
                {
                    ChangeToExpedition();
                },
                 (ex) =>
                 {
                     if(ex.ErrorLevel == ErrorLevel.Others)
                         PopupWindowManager.NetworkError(ex.Message, () =>
                         {
                             SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                         });
                 });
            }
        }

        private void SetFleetInfomation(FleetModel fleetModel)
        {
            this.view.SetFleet(fleetModel);
            this.recommendShips.JudgeRecommendShipIncluded(fleetModel);
        }

        #region 画面遷移
        private void ChangeToExpedition()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
        }

        private void ChangeToFleetEdit()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetEdit");
        }
        #endregion

        #region 艦隊スワイプ
        private void SwipeToLeft()
        {
            // All three holders slide one width left together (right to 0, center to -1230, left
            // to -2460); only after the tweens finish does the index advance and the holders get
            // refilled and reset.
            var sequence = DOTween.Sequence();

            // 後ろに下げる
            sequence.Append(view.ShipHolderTrArray[2].DOAnchorPosX(0, swipeDuration).SetRelative(false));
            sequence.Join(view.ShipHolderTrArray[1].DOAnchorPosX(-shipHolderWidth, swipeDuration).SetRelative(false));
            sequence.Join(view.ShipHolderTrArray[0].DOAnchorPosX(-shipHolderWidth * 2, swipeDuration).SetRelative(false));

            sequence.AppendCallback(() =>
            {
                // 艦隊選択インデックスを増やす
                selectedFleetIndex++;

                // 最終艦隊ならインデックスを戻す
                if(selectedFleetIndex > ExpeditableFleetList.Count)
                {
                    // Wraps past the last fleet to position 1; e.g. with 3 fleets, 4 becomes 1.
                    selectedFleetIndex = 1;
                }

                // 次のShipHolderを作り直す
                UpdateCurrentFleet();
            });

            sequence.Play();
        }

        private void SwipeToRight()
        {
            // Mirror of SwipeToLeft: the holders slide one width right, then the index steps back,
            // wrapping below 1 to the last position.
            var sequence = DOTween.Sequence();

            // 後ろに下げる
            sequence.Append(view.ShipHolderTrArray[1].DOAnchorPosX(shipHolderWidth, swipeDuration).SetRelative(false));
            sequence.Join(view.ShipHolderTrArray[0].DOAnchorPosX(0, swipeDuration).SetRelative(false));
            sequence.Join(view.ShipHolderTrArray[2].DOAnchorPosX(shipHolderWidth * 2, swipeDuration).SetRelative(false));

            sequence.AppendCallback(() =>
            {
                // 艦隊選択インデックスを減らす
                selectedFleetIndex--;

                // 第1艦隊選択中ならインデックスを進める
                if(selectedFleetIndex < 1)
                {
                    selectedFleetIndex = ExpeditableFleetList.Count;
                }

                // 次のShipHolderを作り直す
                UpdateCurrentFleet();
            });

            sequence.Play();
        }

        private void MoveShipHolders(Vector2 diff)
        {
            // Shifts every holder by the same x so the three keep their spacing while dragging; y
            // is untouched.
            foreach(var holder in view.ShipHolderTrArray)
            {
                var holderPos = holder.anchoredPosition;
                holderPos.x += diff.x;
                holder.anchoredPosition = holderPos;
            }
        }

        private void SnapShipHolders()
        {
            // 中心のShipHolderが中心から所定の距離まで来たとき、次の艦隊に移動して、艦隊インデックスを増減させる
            var centerHolderPos = view.ShipHolderTrArray[1].anchoredPosition;

            // 戻す
            if(Mathf.Abs(centerHolderPos.x) < shipHolderSnapThreshold)
            {
                // Released within the threshold: holders tween back to -1230, 0 and 1230 without
                // changing fleet. E.g. x = 150 springs back, while x = -300 moves to the next
                // fleet and 300 to the previous one.
                var sequence = DOTween.Sequence();
                sequence.Append(view.ShipHolderTrArray[0].DOAnchorPosX(-shipHolderWidth, swipeDuration).SetRelative(false));
                sequence.Join(view.ShipHolderTrArray[1].DOAnchorPosX(0, swipeDuration).SetRelative(false));
                sequence.Join(view.ShipHolderTrArray[2].DOAnchorPosX(shipHolderWidth, swipeDuration).SetRelative(false));
                sequence.Play();
                return;
            }

            // 左
            if(centerHolderPos.x > 0)
            {
                // A center holder dragged to positive x reveals the previous fleet on the left.
                SwipeToRight();
                return;
            }

            // 右
            SwipeToLeft();
        }


        // 現在の艦隊を更新(SwipeView版)
        private void UpdateCurrentFleet()
        {
            // Neighbours wrap around the list; e.g. with 3 fleets at position 1 the left holder
            // shows position 3 and the right position 2, and with one fleet all three holders show
            // it.
            int previous = selectedFleetIndex - 1;
            if(previous < 1)
            {
                previous = ExpeditableFleetList.Count;
            }

            int next = selectedFleetIndex + 1;
            if(next > ExpeditableFleetList.Count)
            {
                next = 1;
            }

            // Setup Ship holders
            // 左
            var fleetModel0 = ExpeditableFleetList[previous - 1];
            view.SetFleetToHolder(0, fleetModel0, shipIconPrefab);
            // Each holder's x is reset right after refilling so any tween or drag offset is
            // cleared; y is kept.
            view.ShipHolderTrArray[0].anchoredPosition = new Vector2(-shipHolderWidth, view.ShipHolderTrArray[0].anchoredPosition.y);

            // 中央
            var fleetModel1 = ExpeditableFleetList[selectedFleetIndex - 1];
            view.SetFleetToHolder(1, fleetModel1, shipIconPrefab);
            view.ShipHolderTrArray[1].anchoredPosition = new Vector2(0, view.ShipHolderTrArray[1].anchoredPosition.y);

            // 右
            var fleetModel2 = ExpeditableFleetList[next - 1];
            view.SetFleetToHolder(2, fleetModel2, shipIconPrefab);
            view.ShipHolderTrArray[2].anchoredPosition = new Vector2(shipHolderWidth, view.ShipHolderTrArray[2].anchoredPosition.y);


            // The center fleet also drives the info panel and the recommended-ship check.
            var currentFleet = ExpeditableFleetList[selectedFleetIndex - 1];
            SetFleetInfomation(currentFleet);

            // The dispatch and consecutive buttons are enabled only when all three conditions
            // hold; the shortcut and edit buttons are not changed here.
            bool isEnableExpedition =
                (selectedFleetIndex != 1)                                                          // 第1艦隊ではない
                && (!currentFleet.Expedition.IsExpedition)                                         // 遠征していない
                && (!(currentFleet.GetCost() > GameModel.Instance.PlayerModel.ContentsLimit.FleetCost)); // コスト範囲内である

            view.SetExpeditionButtonsEnabled(isEnableExpedition);
        }
        #endregion

        #endregion
    }
}
