/*
 * Shows the recommended fleet that FleetModelManager holds next to the fleet it would replace, in
 * six slots, and applies it when OK is pressed. OnInitialize reads both fleets and instantiates
 * the graphs, ship icons and skill icon. It then fills the two ability graphs on one shared scale
 * and sets capability, flagship skill and cost. OnLoadCompleted wires the OK button once; its
 * reload path tears the UI down through OnDestroy and rebuilds it through OnInitialize, so the
 * create and remove steps must stay matched. The animation and foreground hooks call both graphs,
 * which CreateGraph must have made first.
 */
using VELBEVEX.Text;
using Marine.Menu.Popup;
using Marine.Menu.Sally;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Fleet.Edit
{
    /// <summary>
    /// 自動編成艦隊画面
    /// </summary>
    public class FleetAutoFleetPresenter : MonoBehaviour
    {
        /// <summary>
        /// The view that supplies the parent transforms for every instantiated icon, the OK button
        /// and the text setters used below.
        /// </summary>
        [SerializeField]
        private FleetAutoFleetView view;

        /// <summary>艦アイコンプレハブ</summary>
        [SerializeField]
        private ShipIconMiddle shipPreab;

        /// <summary>艦詳細ポップアッププレハブ</summary>
        [SerializeField]
        private DetailShipPopupPresenter detailShipPopupPrefab;

        /// <summary>能力グラフ プレハブ</summary>
        [SerializeField]
        private GraphManager graphPrefab;

        /// <summary>スキル アイコンプレハブ</summary>
        [SerializeField]
        private SkillIcon skillPrefab;

        [SerializeField]
        private FleetBadge fleetBadgePrefab;

        [SerializeField]
        private ExtraIconMiddle extraIconMiddlePrefab;

        /// <summary>
        /// Stays null when the manager has no before fleet; the graph and capability steps below
        /// check for that case before reading it.
        /// </summary>
        private FleetModel beforeModel;
        /// <summary>
        /// The recommended fleet; OnInitialize reads ShipList[0] from it and CreateShips reads its
        /// slot count, so it must be set before either of them runs.
        /// </summary>
        private FleetModel afterModel;
        /// <summary>
        /// These three lists grow in step, one entry per slot, and CreateShips indexes
        /// extraIconMiddleList by slot number, so all three must be empty before it runs;
        /// RemoveShips clears them.
        /// </summary>
        private List<ShipIconMiddle> shipList = new List<ShipIconMiddle>();
        private List<FleetBadge> fleetBadgeList = new List<FleetBadge>();
        private List<ExtraIconMiddle> extraIconMiddleList = new List<ExtraIconMiddle>();

        /// <summary>
        /// Both graphs are always created, even with no before fleet, so the foreground and
        /// animation hooks can call them unconditionally; the before graph then just receives no
        /// data.
        /// </summary>
        private GraphManager beforeGraph;
        private GraphManager afterGraph;

        private SkillIcon skill;

        public void OnInitialize()
        {
            // 編集前の艦隊があればリストにいれる
            if (SingletonClass<FleetModelManager>.Instance.BeforeFleet != null)
            {
                beforeModel = SingletonClass<FleetModelManager>.Instance.BeforeFleet;
            }

            afterModel = SingletonClass<FleetModelManager>.Instance.CurrentRecomendedFleet;

            // 各アイコン作成
            CreateGraph();
            CreateShips();
            CreateSkill();

            // グラフ設定
            int beforeMax = beforeModel != null ? beforeModel.SumStatus.GetGraphMax() : 0;
            // Both graphs share one scale: with a before max of 80 and an after max of 120, each
            // is drawn against 120.
            int num = Mathf.Max(beforeMax, afterModel.SumStatus.GetGraphMax());

            // When both sides report a max of 0, 1 is used instead so SetData never receives zero.
            if (num == 0)
            {
                num = 1;
            }

            if (beforeModel != null)
            {
                beforeGraph.SetData(beforeModel.SumStatus, num);
            }
            afterGraph.SetData(afterModel.SumStatus, num);

            // Example: an after capability of 5200 and a before capability of 4800 give +400; with
            // no before fleet the difference is shown as 0.
            int diff = beforeModel != null ? afterModel.TotalCapability - beforeModel.TotalCapability : 0;
            view.SetFleetCapability(afterModel.TotalCapability, diff);
            // The flagship skill is taken from the first ship, so the recommended fleet needs a
            // ship at index 0.
            view.SetSkill(afterModel.ShipList[0].FlagshipSkill);
            skill.Init(afterModel.ShipList[0].FlagshipSkill, true);
            // The view compares the fleet cost with the player's FleetCost limit and colours it
            // when the limit is exceeded.
            view.SetCost(afterModel.GetCost(), SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.FleetCost);
        }

        /// <summary>
        /// ロードが完了した際の登録処理関数
        /// </summary> 
        public void OnLoadCompleted()
        {
            // Subscribed only here and not in OnInitialize, so the reload path below rebuilds the
            // UI without adding a second subscription.
            view.OkButton
                    .OnClickAsObservableWithTime(0.5f)
                    .Subscribe(_ =>
                    {
                        SingletonClass<FleetModelManager>.Instance.CurrentRecomendedFleet.RefreshShipAssign(SingletonClass<FleetModelManager>.Instance.CurrentRecomendedFleet.ShipIds, true);

                        // The first callback leaves for the FleetEdit scene; the second reloads
                        // game data and then rebuilds this screen in place.
                        SingletonClass<FleetModelManager>.Instance.CurrentFleet.FleetRecommendedApply(afterModel.ShipIds, () =>
                        {
                            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetEdit", null, null, false, TransitionType.Loading);
                        }, () =>
                        {
                            SingletonClass<GameModel>.Instance.LoadData(() =>
                            {
                                // OnDestroy must run first: it destroys the old graphs, icons and
                                // skill and empties the lists, otherwise OnInitialize would stack
                                // new objects on the old ones and CreateShips would index stale
                                // extra icons.
                                OnDestroy();
                                OnInitialize();
                            });
                        });
                    });
        }

        /// <summary>
        /// 艦アイコンを作成する
        /// </summary>
        private void CreateShips()
        {
            int costOverNum = 0;
            // Six slots are built whatever ShipSlotCount is, and slots past it go to auto-fleet
            // mode. Example with 5 slots, 3 ships and CostOverNum 1: slots 0–2 show ships, slot 3
            // shows cost over, slot 4 shows no valid ship, and slot 5 is in auto-fleet mode.
            for (int i = 0; i < 6; i++)
            {
                int index = i;

                // アイコンを作成する
                ShipIconMiddle icon = Instantiate(shipPreab, view.ShipBase, false);
                icon.SetFocus(false);
                shipList.Add(icon);

                // The extra icon and the badge are children of the ship icon, so destroying the
                // icon in RemoveShips removes them as well.
                ExtraIconMiddle extraIcon = Instantiate(extraIconMiddlePrefab, icon.transform, false);
                extraIconMiddleList.Add(extraIcon);

                // 編成番号を作成する
                FleetBadge fleetBadge = Instantiate(fleetBadgePrefab, icon.transform, false);
                fleetBadge.SetNumber(i);
                // Moves the badge by 70% of its size, down and to the left; a 40x30 badge moves by
                // (-28, -21).
                fleetBadge.transform.localPosition -= new Vector3(fleetBadge.Rect.sizeDelta.x, fleetBadge.Rect.sizeDelta.y, 0f) * 0.7f;
                fleetBadgeList.Add(fleetBadge);

                if (index < afterModel.ShipSlotCount)
                {
                    // アイコンの情報を設定する
                    if (i < afterModel.ShipList.Length && afterModel.ShipIds[i] != 0)
                    {
                        ShipModel model = afterModel.ShipList[index];
                        icon.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
                        icon.SetEmpty(false);
                        extraIconMiddleList[i].Enable(false);
                    }
                    else if (costOverNum < FleetAutoOrganaization.CostOverNum)
                    {
                        costOverNum++;
                        icon.SetEmpty(true);
                        extraIconMiddleList[i].CostOver();
                    }
                    else
                    {
                        icon.SetEmpty(true);
                        extraIconMiddleList[i].NoValidShip();
                    }

                    icon.ChangeToFleetMode();
                }
                else
                {
                    extraIconMiddleList[i].SetAutoFleetMode();
                }
            }
        }

        /// <summary>
        /// 艦アイコンを削除する
        /// </summary>
        private void RemoveShips()
        {
            // Unity's null comparison also treats already destroyed icons as null, so they are
            // skipped.
            for (int i = 0; i < shipList.Count; i++)
            {
                if (shipList[i] != null)
                {
                    Destroy(shipList[i].gameObject);
                }
            }

            shipList.Clear();
            fleetBadgeList.Clear();
            extraIconMiddleList.Clear();
        }

        /// <summary>
        /// 能力グラフを作成する
        /// </summary>
        private void CreateGraph()
        {
            // Both graphs share GraphBase; the after graph is added second and has its background
            // hidden, so it is drawn over the before graph.
            beforeGraph = Instantiate(graphPrefab, view.GraphBase, false);
            beforeGraph.SetColor(GraphManager.ColorStyle.Green);
            beforeGraph.SetSize(110, 110);

            afterGraph = Instantiate(graphPrefab, view.GraphBase, false);
            afterGraph.SetColor(GraphManager.ColorStyle.Orange);
            afterGraph.SetSize(110, 110);

            // BG画像を消す
            afterGraph.ShowBg(false);
        }

        /// <summary>
        /// 能力グラフを削除
        /// </summary>
        public void RemoveGraph()
        {
            Destroy(beforeGraph.gameObject);
            beforeGraph = null;

            Destroy(afterGraph.gameObject);
            afterGraph = null;
        }

        /// <summary>
        /// スキル作成
        /// </summary>
        private void CreateSkill()
        {
            skill = Instantiate(skillPrefab, view.SkillBase, false);
            skill.SetSize(70, 70);
        }

        /// <summary>
        /// スキル削除
        /// </summary>
        private void RemoveSkill()
        {
            Destroy(skill.gameObject);
            skill = null;
        }

        /// <summary>
        /// フォアグラウンド時の処理関数
        /// </summary>
        public void OnForeground()
        {
            afterGraph.OnForeground();
            beforeGraph.OnForeground();
        }

        /// <summary>
        /// アニメーションが開始する際の処理
        /// </summary>
        public void StartAnimation()
        {
            afterGraph.StartAnimation();
            beforeGraph.StartAnimation();
        }

        /// <summary>
        /// アニメーションが終了する際の処理
        /// </summary>
        public void EndAnimation()
        {
            afterGraph.EndAnimation();
            beforeGraph.EndAnimation();
        }

        /// <summary>
        /// 削除呼び出し時の処理
        /// </summary>
        private void OnDestroy()
        {
            // Unity calls this when the object is destroyed, and the reload path in
            // OnLoadCompleted also calls it directly before rebuilding.
            RemoveGraph();
            RemoveShips();
            RemoveSkill();
        }
    }
}
