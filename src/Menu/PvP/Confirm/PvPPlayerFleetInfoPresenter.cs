/*
 * Drives a three-slot carousel of fleets on the PvP confirm screen. Create builds three ship
 * groups one fleetWidth apart inside a movable layer. Drags or arrow buttons shift currentPosX by
 * one width, and Adsorb tweens the layer there before OnMove steps
 * SallyModelManager.CurrentFleetIndex and moves the group that left one side over to the other.
 * SetShipGroupData then sorts the groups by x and fills them with the previous, current and next
 * unlocked fleets. The required order is Create, then OnInitialize, then OnLoadCompleted.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using VELBEVEX.Text;
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Linq;
using Marine.Menu.Popup;
using Marine.Menu.Sally;
using Marine.Menu.Fleet;

namespace Marine.Menu.PvP.Confirm
{
    public class PvPPlayerFleetInfoPresenter : MonoBehaviour
    {
        #region SerializeField
        [SerializeField]
        private PvPPlayerFleetInfoView view;
        [SerializeField]
        private PvPShipGroup shipGroupPrefab;
        [SerializeField]
        private DetailShipPopupPresenter detailShipPopupPrefab;
        [SerializeField]
        private DesignNumber designNumberPrefab;
        /// <summary>
        /// Widgets for moving between fleets; MovableLayer is the parent whose x position is
        /// tweened and dragged.
        /// </summary>
        [Serializable]
        public struct SwipeTools
        {
            [SerializeField]
            private Button rightButton;
            [SerializeField]
            private Button leftButton;
            [SerializeField]
            private Button swipeArea;
            [SerializeField]
            private RectTransform movableLayer;

            public Button RightButton { get { return rightButton; } }
            public Button LeftButton { get { return leftButton; } }
            public Button SwipeArea { get { return swipeArea; } }
            public RectTransform MovableLayer { get { return movableLayer; } }
        }
        [SerializeField]
        private SwipeTools Swipe;

        [SerializeField]
        private SimpleYesNoPopupPresenter expeditionConfirmPrefab;
        [SerializeField]
        private EventDispatcher evTrigger;
        #endregion

        /// <summary>
        /// 艦隊変更時の座標
        /// </summary>
        private int currentPosX;
        private DesignNumber designNumber;
        /// <summary>
        /// The default is an empty lambda, so the call in SetShipGroupData is safe even with no
        /// subscriber.
        /// </summary>
        public System.Action<bool> OnSelectFleet = (_) => { };
        /// <summary>
        /// 艦隊一隻ごとのx座標
        /// </summary>
        private int fleetWidth = 548;
        private List<PvPShipGroup> shipGroup = new List<PvPShipGroup>();
        public List<PvPShipGroup> ShipGroup
        {
            get
            {
                return this.shipGroup;
            }
        }

        /// <summary>
        /// 自分の艦隊が0～2のどの位置にいるか(0～2がある座標に基づく)
        /// </summary>
        private int currentMovableNo = 1;

        /// <summary>
        /// 最初の一度だけ作成して使い回す
        /// </summary>
        public void Create()
        {
            designNumber = Instantiate(designNumberPrefab, view.CapabilityBase, false);
            // すべて使い回す
            for (int i = 0; i < 3; i++)
            {
                var group = CreateShipGroup();
                shipGroup.Add(group);
                // i - 1 places the groups at -548, 0 and 548, with the middle one centred at the
                // layer's starting position.
                group.transform.localPosition = new Vector2((fleetWidth * (i - 1)), 0);

                group.GetFormation().EnableButton(true);
                group.GetFormation().SetObserver(() =>
                {
                    // The formation button acts on SallyModelManager's selected fleet rather than
                    // on the fleet this group shows.
                    FleetModel selectedFleet = SingletonClass<SallyModelManager>.Instance.SelectFleetModel;

                    // A fleet on expedition first asks for confirmation and, on yes, saves and
                    // goes to the Expedition scene; otherwise it saves, records BeforeFleet and
                    // opens PvPFormation.
                    if (selectedFleet.Expedition.IsExpedition)
                        SimpleYesNoPopupPresenter.Create(expeditionConfirmPrefab, TextManager.Get(VELBEVEX.Text.Sally.FleetInExpedition),
                        TextManager.Get(VELBEVEX.Text.Sally.ExpeditionDescription), () =>
                        {
                            SingletonClass<SallyModelManager>.Instance.SaveFleet();
                            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Expedition", null, null, false, TransitionType.Loading);
                        });
                    else
                    {
                        SingletonClass<SallyModelManager>.Instance.SaveFleet();
                        SingletonClass<FleetModelManager>.Instance.BeforeFleet = SingletonClass<SallyModelManager>.Instance.SelectFleetModel;
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPFormation", null, null, false, TransitionType.Loading);
                    }
                });
            }
        }

        public void OnInitialize()
        {
            // Fills all three groups from the current fleet index; Create must already have run,
            // because designNumber and shipGroup are used here.
            SetShipGroupData(true);
        }

        public void OnLoadCompleted()
        {
            evTrigger.StartDrag = SwipeStart;
            evTrigger.EndDrag = SwipeEnd;

            // The right button moves the layer left by one width and uses the same isLeft path as
            // a leftward swipe; the left button mirrors it.
            Swipe.RightButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                currentMovableNo--;
                if (currentMovableNo < 0)
                    currentMovableNo = 2;
                currentPosX -= fleetWidth;
                Adsorb(true);
            });
            Swipe.LeftButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                currentMovableNo++;
                if (currentMovableNo > 2)
                    currentMovableNo = 0;
                currentPosX += fleetWidth;
                Adsorb(false);
            });
        }

        void SwipeStart()
        {
            // A disabled SwipeArea blocks dragging and snapping alike, and the same check sits in
            // SwipeEnd.
            if (!Swipe.SwipeArea.enabled)
                return;

            // Each frame samples the mouse position. Buffer(3) groups three consecutive samples,
            // and the layer moves by the x difference between the first and last of each group
            // until the mouse button comes up.
            var pos = Observable.EveryUpdate().Select(_ => Input.mousePosition);
            var click = Observable.EveryUpdate().Where(_ => Input.GetMouseButtonUp(0)).First();
            pos.Buffer(3).TakeUntil(click)
                .Subscribe(diff =>
                {
                    float distanceX = diff[diff.Count - 1].x - diff[0].x;
                    Vector3 position = Swipe.MovableLayer.localPosition;
                    position.x += distanceX;
                    Swipe.MovableLayer.localPosition = position;
                });
        }

        void SwipeEnd()
        {
            if (!Swipe.SwipeArea.enabled)
                return;

            var isLeft = true;
            var isNextReport = false;
            // The threshold is fleetWidth / 6, which is 91 with integer division. For example,
            // with currentPosX at 0 the layer must pass x = 91 to move right or -91 to move left.
            // Anything smaller leaves currentPosX unchanged, so Adsorb snaps back and OnMove
            // changes no data.
            if (currentPosX + fleetWidth / 6 < Swipe.MovableLayer.localPosition.x)
            {
                currentPosX += fleetWidth;
                isLeft = false;
                isNextReport = true;
            }
            else if (currentPosX - fleetWidth / 6 > Swipe.MovableLayer.localPosition.x)
            {
                currentPosX -= fleetWidth;
                isLeft = true;
                isNextReport = true;
            }

            Adsorb(isLeft, isNextReport);
        }

        void Adsorb(bool isLeft, bool isNextReport = true)
        {
            // Tweens the layer to currentPosX over 0.3 seconds, keeping y, and only changes the
            // shown fleet once the tween completes.
            DOTween.To(() => Swipe.MovableLayer.localPosition,
                x => Swipe.MovableLayer.localPosition = x,
                new Vector3(currentPosX, Swipe.MovableLayer.localPosition.y, 0), 0.3f).
                OnComplete(() => OnMove(isLeft, isNextReport));
        }


        /// <summary>
        /// 表示する艦隊の情報を変更する
        /// </summary>
        void OnMove(bool isLeft, bool isNextReport)
        {
            // Uses the same ReleaseLevel == 0 filter as SetShipGroupData, so both agree on what
            // CurrentFleetIndex points to.
            var fleetModelList = SingletonClass<GameModel>.Instance.FleetModelList.Where(model => model.ReleaseLevel == 0).ToList();
            if (isNextReport)
            {
                // どっち方面にスワイプしたか
                if (isLeft)
                {
                    // A leftward move advances to the next fleet and wraps to 0 past the end; a
                    // rightward move steps back and wraps to the last fleet.
                    SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex++;
                    if (SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex > fleetModelList.Count - 1)
                    {
                        SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex = 0;
                    }
                }
                else
                {
                    SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex--;
                    if (SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex < 0)
                    {
                        SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex = fleetModelList.Count - 1;
                    }
                }

                // The group that just left view moves by three widths to the far side. With the
                // layer at -548, the group at -548 goes to 1096, giving 0, 548 and 1096, which the
                // layer shows as -548, 0 and 548.
                var transforms = shipGroup.Select(s => s.transform);
                Transform param = isLeft ? transforms.OrderBy(t => t.localPosition.x).First() :
                                                        transforms.OrderBy(t => t.localPosition.x).Last();
                Vector3 pos = param.localPosition;
                var changePosX = isLeft ? (fleetWidth * shipGroup.Count) : -(fleetWidth * shipGroup.Count);
                pos.x += changePosX;
                param.localPosition = pos;
            }
            SetShipGroupData(isNextReport);
        }

        private PvPShipGroup CreateShipGroup()
        {
            var g = Instantiate(shipGroupPrefab, Swipe.MovableLayer, false);
            g.CreateFleet();

            return g;
        }

        private void SetShipGroupData(bool isNextReport = true)
        {
            var fleetModelList = SingletonClass<GameModel>.Instance.FleetModelList.Where(fleetModel => fleetModel.ReleaseLevel == 0).ToList();

            // Neighbours wrap around the list. With 4 fleets and index 0, the left is 3 and the
            // right is 1. With one fleet, all three groups show the same fleet. An empty list
            // makes the indexing throw.
            var tmpLeftIndex = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex - 1;
            if (tmpLeftIndex < 0)
            {
                tmpLeftIndex = fleetModelList.Count - 1;
            }

            var tmpRightIndex = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex + 1;
            if (tmpRightIndex == fleetModelList.Count)
            {
                tmpRightIndex = 0;
            }

            var myFleet = fleetModelList[SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex];
            var leftFleet = fleetModelList[tmpLeftIndex];
            var rightFleet = fleetModelList[tmpRightIndex];

            // Sorting by x maps the leftmost group to the previous fleet and the rightmost to the
            // next, whatever order shipGroup holds them in after leapfrogging.
            var group = shipGroup.OrderBy(t => t.transform.localPosition.x).ToArray();

            // When no move happened, nothing on screen is refreshed.
            if (!isNextReport)
                return;

            group[0].SetData(leftFleet, SingletonClass<PvPModelManager>.Instance.PvPModel);
            group[1].SetData(myFleet, SingletonClass<PvPModelManager>.Instance.PvPModel);
            group[2].SetData(rightFleet, SingletonClass<PvPModelManager>.Instance.PvPModel);

            // プレイヤー名を表示
            view.SetPlayerName(SingletonClass<GameModel>.Instance.PlayerModel.Name);

            // 艦隊性能の表示
            designNumber.SetNo(myFleet.TotalCapability);

            // 艦隊名を表示
            view.SetFleetName(myFleet.GetName);

            // 艦長スキル表示
            string fvs = string.Empty;
            // The first ship id counts as the flagship only when non-zero; otherwise "-" is shown
            // in place of a skill name.
            if (myFleet.ShipIds.Length > 0 && myFleet.ShipIds[0] != 0)
                fvs = myFleet.ShipList[0].FlagshipSkill.Name;
            else
                fvs = "-";

            view.SetFlagShipSkill(fvs);

            // Selection is reported as enabled only while FleetState is SallyState.None.
            bool isButton = SingletonClass<SallyModelManager>.Instance.FleetState == SallyState.None;

            view.SetDispatchingImage(myFleet.Expedition.IsExpedition);

            OnSelectFleet(isButton);
        }

        /// <summary>
        /// Destroys the capability display and every group GameObject, and also runs from
        /// OnDestroy.
        /// </summary>
        public void Remove()
        {
            if (designNumber != null)
            {
                Destroy(designNumber.gameObject);
                designNumber = null;
            }

            foreach (var group in shipGroup)
            {
                Destroy(group.gameObject);
            }
        }

        private void OnDestroy()
        {
            Remove();
        }
    }
}
