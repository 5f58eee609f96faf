/*
 * Shows the recommended crew and parts for one ship, held by FleetModelManager, against the ship
 * as it was before, and applies the recommendation when OK is pressed. OnInitialize creates the
 * ship icon, the crew and parts slots and the two graphs, then fills the parameter panel, icons
 * and graphs. When there is no before ship, it uses an empty StatusModel and zero capability for
 * the before side. OnLoadCompleted wires the OK button once; its reload path destroys the graphs
 * and ship icon through OnDestroy and reruns OnInitialize.
 */
using VELBEVEX.Text;
using Marine.Menu.Popup;
using Marine.Menu.Sally;
using System;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Fleet.Edit
{
    /// <summary>
    /// 自動編成艦 画面
    /// </summary>
    public class FleetAutoShipPresenter : MonoBehaviour
    {
        /// <summary>自動編成艦 表示Viewのコンポーネント</summary>
        [SerializeField]
        private FleetAutoShipView view;

        /// <summary>艦アイコンプレハブ</summary>
        [SerializeField]
        private ShipIconMiniButton shipIconPrefab;

        /// <summary>乗務員アイコンプレハブ</summary>
        [SerializeField]
        private FleetCrewIconMini crewIconPrefab;

        /// <summary>装備アイコンプレハブ</summary>
        [SerializeField]
        private FleetPartsIconMini partsIconPrefab;

        [SerializeField]
        private ExtraIconMini extraIconMiniPrefab;

        /// <summary>能力グラフ プレハブ</summary>
        [SerializeField]
        private GraphManager graphPrefab;

        [Header("各アイコン長押し時に出すポップアップ")]
        /// <summary>艦詳細ポップアッププレハブ</summary>
        [SerializeField]
        private DetailShipPopupPresenter detailShipPopupPrefab;

        /// <summary>乗務員詳細ポップアッププレハブ</summary>
        [SerializeField]
        private DetailCrewPopupPresenter detailCrewPopupPrefab;

        /// <summary>装備詳細ポップアッププレハブ</summary>
        [SerializeField]
        private DetailPartsPopupPresenter detailPartsPopupPrefab;

        /// <summary>
        /// Icon for afterModel; SetData initializes it, so CreateShip must run before SetData.
        /// </summary>
        private ShipIconMiniButton ship;
        /// <summary>
        /// Stays null when there is no before ship; the parameter panel, graph and capability steps
        /// handle that.
        /// </summary>
        private ShipModel beforeModel;
        /// <summary>
        /// The recommended ship; its CrewIds, PartsIds, CrewList and PartsList feed the detail
        /// popups and the OK action.
        /// </summary>
        private ShipModel afterModel;

        private GraphManager beforeGraph;
        private GraphManager afterGraph;

        public void OnInitialize()
        {
            // 編集前の艦があればリストにいれる
            bool noBeforeShip = SingletonClass<FleetModelManager>.Instance.BeforeShip == null;
            if (!noBeforeShip)
            {
                beforeModel = SingletonClass<FleetModelManager>.Instance.BeforeShip;
            }

            afterModel = SingletonClass<FleetModelManager>.Instance.CurrentRecomendedShip;

            // UI作成
            CreateShip();
            CreateCrew();
            CreateParts();
            CreateGraph();

            // パラメータ設定
            if (noBeforeShip)
            {
                // With no before ship, an empty StatusModel is passed as the before side of the
                // parameter panel.
                view.Parameter.SetData(new StatusModel(), afterModel.SumStatus, true);
            }
            else
            {
                view.Parameter.SetData(beforeModel.SumStatus, afterModel.SumStatus, true);
            }

            // 情報を反映
            SetData(afterModel);

            // グラフ設定
            StatusModel beforeStatus = noBeforeShip ? new StatusModel() : beforeModel.SumStatus;
            // Shared scale for both graphs; a max of 0 on both sides becomes 1 so that SetData
            // never receives zero.
            int num = Mathf.Max(beforeStatus.GetGraphMax(), afterModel.SumStatus.GetGraphMax());

            if (num == 0)
            {
                num = 1;
            }

            beforeGraph.SetData(beforeStatus, num);
            afterGraph.SetData(afterModel.SumStatus, num);

            // Without a before ship, the whole capability counts as a gain: 3000 shows as
            // '(+3000)'.
            int diff = afterModel.TotalCapability - (noBeforeShip ? 0 : beforeModel.TotalCapability);
            view.SetFleetCapability(afterModel.TotalCapability, diff);
        }

        /// <summary>
        /// ロードが完了した際の登録処理関数
        /// </summary> 
        public void OnLoadCompleted()
        {
            view.OkButton
                    .OnClickAsObservableWithTime(0.5f)
                    .Subscribe(_ =>
                    {
                        // Zero ids are dropped before applying: CrewIds [12, 0, 7] become [12, 7].
                        long[] crewIds = afterModel.CrewIds.Where(id => id != 0).ToArray();
                        long[] partsIds = afterModel.PartsIds.Where(id => id != 0).ToArray();
                        // The first callback leaves for FleetShipEdit; the second reloads game
                        // data and rebuilds this screen.
                        SingletonClass<FleetModelManager>.Instance.CurrentShip.ShipRecommendedApply(crewIds, partsIds, () =>
                        {
                            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetShipEdit", null, null, false, TransitionType.Loading);
                        }, () =>
                        {
                            SingletonClass<GameModel>.Instance.LoadData(() =>
                            {
                                // OnDestroy removes the graphs and the ship icon before
                                // OnInitialize creates them again.
                                OnDestroy();
                                OnInitialize();
                            });
                        });
                    });
        }

        /// <summary>
        /// 艦アイコンを作成する
        /// </summary>
        private void CreateShip()
        {
            ship = Instantiate(shipIconPrefab, view.ShipBase, false);
            ship.Create();
        }

        /// <summary>
        /// 乗務員アイコンを作成する
        /// </summary>
        private void CreateCrew()
        {
            // The first callback does nothing. The second opens the crew detail popup for the slot
            // index, but only for a slot within CrewIds that holds a crew with a nonzero Id.
            view.CrewDetailInfo.CreateCrew(crewIconPrefab, extraIconMiniPrefab, (index) =>
            {

            }, (index) =>
            {
                // The bound is checked against CrewIds.Length while the model is read from
                // CrewList, so both arrays must line up slot by slot.
                if (index < afterModel.CrewIds.Length)
                {
                    CrewModel model = afterModel.CrewList[index];
                    if (model != null && model.Id != 0)
                    {
                        DetailCrewPopupPresenter.Show(detailCrewPopupPrefab, model, null);
                    }
                }
            });
        }

        /// <summary>
        /// 装備アイコンを作成する
        /// </summary>
        private void CreateParts()
        {
            // Same pattern as the crew slots, using PartsIds for the bound and PartsList for the
            // model.
            view.PartsDetailInfo.CreateParts(partsIconPrefab, extraIconMiniPrefab, (index) =>
            {

            }, (index) =>
            {
                if (index < afterModel.PartsIds.Length)
                {
                    PartsModel model = afterModel.PartsList[index];
                    if (model != null && model.Id != 0)
                    {
                        DetailPartsPopupPresenter.Show(detailPartsPopupPrefab, model, null);
                    }
                }
            });
        }

        /// <summary>
        /// 情報を設定する
        /// </summary>
        public void SetData(ShipModel model)
        {
            view.SetShipName(model);

            // Fleet membership comes from FleetModelManager.CurrentShip, not from the model
            // argument.
            view.SetBelongsInfo(SingletonClass<FleetModelManager>.Instance.CurrentShip);

            ship.Get.Init(model);
            // The long-press popup shows the model passed to this call.
            ship.SetLongPressObserver(() =>
            {
                DetailShipPopupPresenter.Show(detailShipPopupPrefab, model, () =>
                {

                });
            });

            view.CrewDetailInfo.SetData(model, true);

            view.PartsDetailInfo.SetData(model, true);
        }

        /// <summary>
        /// 能力グラフを作成する
        /// </summary>
        private void CreateGraph()
        {
            // The after graph is added second and has its background hidden, so it is drawn over
            // the before graph in GraphBase.
            beforeGraph = Instantiate(graphPrefab, view.GraphBase, false);
            beforeGraph.SetColor(GraphManager.ColorStyle.Green);

            afterGraph = Instantiate(graphPrefab, view.GraphBase, false);
            afterGraph.SetColor(GraphManager.ColorStyle.Orange);

            // BG画像を消す
            afterGraph.ShowBg(false);
        }

        /// <summary>
        /// 能力グラフを削除する
        /// </summary>
        private void RemoveGraph()
        {
            Destroy(beforeGraph.gameObject);
            beforeGraph = null;

            Destroy(afterGraph.gameObject);
            afterGraph = null;
        }

        private void RemoveShip()
        {
            Destroy(ship.gameObject);
            ship = null;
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
            // Unity calls this on destruction; the reload path in OnLoadCompleted also calls it
            // and then reruns OnInitialize.
            RemoveGraph();
            RemoveShip();
        }
    }
}
