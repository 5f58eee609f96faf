/*
 * Runs one category of the mission list. It fills a scrolling list with the missions of its
 * configured type and shows the selected mission in the detail view. It also turns the view's two
 * buttons into reward claims and scene jumps. OnInitialize wires the buttons once and builds the
 * list. CreateList makes row 0 the current selection, stored in selectModel, and starts a
 * once-per-second tick that recomputes every row's remaining time. A successful claim rebuilds the
 * list through OnRefresh before the reward popup opens, while the move button maps the selected
 * mission's link type to a scene change, some of them gated by unlock flags or preceded by a data
 * load.
 */
using System;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine.Menu.Achievement
{
    public class MissionPresenter : MonoBehaviour
    {
        /// <summary>
        /// Mission category passed to the achievement model when listing, so each presenter
        /// instance shows one category.
        /// </summary>
        [SerializeField] private MissionType type;
        [SerializeField] private MissionView view;
        [SerializeField] private MissionContentsPresenter missionPrefab;
        [SerializeField] private AchievementReceivePopupPresenter popupPrefab;
        /// <summary>
        /// Creates and tracks the row presenters: CreateList loads rows by index, while the timer
        /// tick and ClearSelectAll walk the existing rows with ForLoop.
        /// </summary>
        private readonly ScrollAssistant<MissionContentsPresenter> scroll = new ScrollAssistant<MissionContentsPresenter>();
        /// <summary>
        /// Mission the receive and move buttons act on; set when row 0 is loaded and whenever the
        /// user taps a row, and read by TransitionLink and the link methods for LinkType and
        /// LinkId.
        /// </summary>
        private MissionModel selectModel;
        /// <summary>
        /// Subscription to the remaining-time tick; CreateList replaces it on every build so only
        /// one tick drives the rows.
        /// </summary>
        private IDisposable updateDispose;

        /// <summary>
        /// Called once by the owner: it resets the detail panel, wires both buttons and builds the
        /// list. receiveEvent is called after the user closes a reward popup.
        /// </summary>
        public void OnInitialize(Action receiveEvent)
        {
            view.SetDefault();
            view.ReceiveButton.OnClickAsObservableWithTime(.5f).Subscribe(_ =>
            {
                // The claim uses the selected mission's id. On success the list is rebuilt and
                // then a reward popup is shown; on failure the error message goes to the network
                // error popup and the list is left as it was.
                SingletonClass<AchievementModel>.Instance.ReceiveReward(selectModel.Id, item =>
                {
                    OnRefresh();
                    // Each claim instantiates its own popup, and the window manager's close
                    // callback destroys that instance, so popups do not pile up across claims.
                    var receivePopup = Instantiate(popupPrefab);
                    var popup = PopupWindowManager.Open(receivePopup, () =>
                    {
                        Destroy(receivePopup.gameObject);
                    });
                    // The popup's own action closes the window, which runs the destroy callback
                    // above, and then notifies the owner through receiveEvent.
                    receivePopup.Init(selectModel, item, () =>
                    {
                        popup.Close();
                        receiveEvent();
                    });
                }, ex =>
                {
                    PopupWindowManager.NetworkError(ex.Message);
                });
            });

            // Any navigation depends on selectModel; nothing else is passed from the button.
            view.MoveButton.OnClickAsObservableWithTime(.5f).Subscribe(_ =>
            {
                TransitionLink();
            });

            CreateList();
        }

        /// <summary>
        /// Rebuilds the list from fresh model data: rows are cleared, the tick is stopped, and
        /// CreateList selects row 0 again. It expects CreateList to have run already, because
        /// updateDispose is disposed here without a null check.
        /// </summary>
        public void OnRefresh()
        {
            scroll.Clear();
            updateDispose.Dispose();
            updateDispose = null;

            CreateList();
        }

        /// <summary>
        /// Fetches the missions, builds one row per mission and restarts the tick. The fetched list
        /// is captured by the row callback and indexed by row number.
        /// </summary>
        private void CreateList()
        {
            var models = SingletonClass<AchievementModel>.Instance.GetMissionModels(type, true, true);
            var missionCount = models.Count;
            // The placeholder text is shown only when there are zero missions.
            view.SetNoneText(missionCount == 0);

            scroll.Init(view.Scroll, missionPrefab, true);
            scroll.Load(missionCount, (item, index) =>
            {
                var model = models[index];
                // Row 0 becomes the default selection, filling the detail view and highlighting
                // the row. Example: with three missions, rows 0 to 2 are built and only row 0
                // starts highlighted.
                if (index == 0)
                {
                    view.SetDetail(model);
                    selectModel = model;
                    item.SetSelect(true);
                }
                // Tapping a row updates the detail view and selectModel, then clears the highlight
                // on every row; this callback sets no highlight itself.
                item.Init(model, () =>
                {
                    view.SetDetail(model);
                    selectModel = model;
                    ClearSelectAll();
                });
            });

            // Stops any tick left from an earlier build so two timers never write to the same
            // rows.
            if (updateDispose != null)
            {
                updateDispose.Dispose();
                updateDispose = null;
            }

            // UpdateAsObservable fires every frame, and ThrottleFirst lets one frame through and
            // then drops the rest for one second, so the work runs about once a second. Each row
            // looks up its mission by id and writes the time left until EndTime into RemainTimer,
            // which the detail view also listens to.
            updateDispose = this.UpdateAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                scroll.ForLoop((presenter, index) =>
                {
                    var model = SingletonClass<AchievementModel>.Instance.GetMissionModel(presenter.MissionId);
                    model.RemainTimer.Value = SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(model.EndTime);
                });
            });
        }

        /// <summary>
        /// Removes the highlight from every row the scroll helper holds.
        /// </summary>
        private void ClearSelectAll()
        {
            scroll.ForLoop((presenter, num) =>
            {
                presenter.SetSelect(false);
            });
        }

        /// <summary>
        /// Casts the selected mission's numeric link type to TransitionLinkType and dispatches to
        /// the matching jump. None does nothing, and a value with no case only logs an error.
        /// </summary>
        private void TransitionLink()
        {
            var linkType = (TransitionLinkType)selectModel.LinkType;
            switch (linkType)
            {
                case TransitionLinkType.None:
                    break;
                case TransitionLinkType.SallyTop:
                    LinkSallyTop();
                    break;
                case TransitionLinkType.Story:
                    LinkStory();
                    break;
                case TransitionLinkType.Tree:
                    LinkTree();
                    break;
                case TransitionLinkType.Event:
                    LinkEvent();
                    break;
                case TransitionLinkType.PvP:
                    LinkPvP();
                    break;
                case TransitionLinkType.HomePort:
                    LinkHomePort();
                    break;
                case TransitionLinkType.Town:
                    LinkTown();
                    break;
                case TransitionLinkType.Enhance:
                    LinkEnhance();
                    break;
                case TransitionLinkType.FleetEdit:
                    LinkFleetEdit();
                    break;
                case TransitionLinkType.Employment:
                    LinkEmployment();
                    break;
                case TransitionLinkType.Expedition:
                    LinkExpedition();
                    break;
                case TransitionLinkType.FleetTop:
                    LinkFleetTop();
                    break;
                case TransitionLinkType.NormalStory:
                    LinkNormalStory();
                    break;
                case TransitionLinkType.HardStory:
                    LinkHardStory();
                    break;
                case TransitionLinkType.VeryHardStory:
                    LinkVeryHardStory();
                    break;
                case TransitionLinkType.Profile:
                    LinkProfile();
                    break;
                default:
                    Debug.LogError("設定されてないTransitionType : " + linkType);
                    break;
            }
        }

        private void LinkSallyTop()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("SallyTop");
        }

        /// <summary>
        /// The last stage is cleared before loading, and the scene to open is whatever name the
        /// world model's load returns.
        /// </summary>
        private void LinkStory()
        {
            SingletonClass<Stage.World.WorldModel>.Instance.ClearLastStage();
            SingletonClass<Stage.World.WorldModel>.Instance.LoadStart(sceneName =>
            {
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(sceneName);
            });
        }

        /// <summary>
        /// Here LinkId is a country id; it is stored in the tree model before LoadData, and
        /// LoadData supplies the scene name.
        /// </summary>
        private void LinkTree()
        {
            var countryId = selectModel.LinkId;
            SingletonClass<Tree.TreeModel>.Instance.SelectCountryId(countryId);
            SingletonClass<Tree.TreeModel>.Instance.LoadData(sceneName =>
            {
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(sceneName);
            });
        }

        /// <summary>
        /// Here LinkId is an event id. Once the event list loads, the event's type picks the
        /// target: competitions and dailies first store the id in their manager, and dailies also
        /// load their stages. An unknown id, another event type or a failed daily stage load falls
        /// back to EventSelect, and a failed event list load goes to Home.
        /// </summary>
        private void LinkEvent()
        {
            var eventId = selectModel.LinkId;
            SingletonClass<Sally.EventModelManager>.Instance.LoadEvent(() =>
            {
                Sally.EventModel model = null;
                if (SingletonClass<Sally.EventModelManager>.Instance.EventList.TryGetValue(eventId, out model))
                {
                    var eventType = model.EventType;
                    switch (eventType)
                    {
                        case Sally.EventModel.SallyEventType.Competition:
                            SingletonClass<Competition.CompetitionModelManager>.Instance.CompetitionId = model.Id;
                            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("CompetitionTop");
                            break;
                        case Sally.EventModel.SallyEventType.Daily:
                            SingletonClass<Daily.DailyModelManager>.Instance.DailyId = model.Id;
                            SingletonClass<Daily.DailyModelManager>.Instance.LoadStage(() =>
                            {
                                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("DailyStageSelect");
                            }, ex =>
                            {
                                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EventSelect");
                            });
                            break;
                        default:
                            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EventSelect");
                            break;
                    }
                }
                else
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EventSelect");
                }
            }, () =>
            {
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Home");
            });
        }

        private void LinkPvP()
        {
            // PvP opens only when the player's content lock reports it unlocked; otherwise a
            // notice popup is shown and the scene stays.
            if (SingletonClass<GameModel>.Instance.PlayerModel.ContentsLock.IsUnlockPvp)
            {
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPTop");
            }
            else
            {
                PopupWindowManager.Open("未開放", "局地戦は開放されていません");
            }
        }

        /// <summary>
        /// Here LinkId picks a page: 1 opens HomePort, 2 FactoryDockShip and 3 FactoryDockParts.
        /// Any other value, including 0, falls back to HomePort.
        /// </summary>
        private void LinkHomePort()
        {
            var openPageNum = selectModel.LinkId;
            switch (openPageNum)
            {
                case 1:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("HomePort");
                    break;
                case 2:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FactoryDockShip");
                    break;
                case 3:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FactoryDockParts");
                    break;
                default:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("HomePort");
                    break;
            }
        }

        /// <summary>
        /// If the town is released, LinkId is stored as the town id before the Town scene opens.
        /// Otherwise a confirm popup is shown, and the callback given to OpenSelect changes to
        /// StageSea.
        /// </summary>
        private void LinkTown()
        {
            var isOpen = SingletonClass<Home.HomeModel>.Instance.IsTownReleased;
            if (isOpen)
            {
                var townId = selectModel.LinkId;
                SingletonClass<Home.Port.TownModel>.Instance.TownId = townId;
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Town");
            }
            else
            {
                const string title = "確認";
                const string message = "メインストーリーを進行させることで\n利用可能になります\n移動しますか？";
                PopupWindowManager.OpenSelect(title, message, () =>
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("StageSea");
                });
            }
        }

        /// <summary>
        /// Here LinkId picks an enhance mode, and EnhanceType is set before the scene change.
        /// Example: LinkId 3 with evolution unlocked sets ShipEvolution and opens
        /// EnhanceShipSelect, while with evolution locked only a notice appears. Pages 2 and 3
        /// check content locks, 1 and 4 do not, and any other value opens FleetTop.
        /// </summary>
        private void LinkEnhance()
        {
            var openPageNum = selectModel.LinkId;
            switch (openPageNum)
            {
                case 1:
                    SingletonClass<Enhance.EnhanceModel>.Instance.EnhanceType = Enhance.EnhanceType.ShipLevelUp;
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EnhanceShipLevelUp");
                    break;
                case 2:
                    var hiPerformanceUnlocked = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLock.IsUnlockShipOverlimit;
                    if (hiPerformanceUnlocked)
                    {
                        SingletonClass<Enhance.EnhanceModel>.Instance.EnhanceType = Enhance.EnhanceType.ShipOverLimit;
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EnhanceShipSelect");
                    }
                    else
                    {
                        PopupWindowManager.Open("未開放", "高性能化は未開放です");
                    }
                    break;
                case 3:
                    var remodelUnlocked = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLock.IsUnlockShipEvolution;
                    if (remodelUnlocked)
                    {
                        SingletonClass<Enhance.EnhanceModel>.Instance.EnhanceType = Enhance.EnhanceType.ShipEvolution;
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EnhanceShipSelect");
                    }
                    else
                    {
                        PopupWindowManager.Open("未開放", "改造は未開放です");
                    }
                    break;
                case 4:
                    SingletonClass<Enhance.EnhanceModel>.Instance.EnhanceType = Enhance.EnhanceType.ShipSkill;
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EnhanceShipSelect");
                    break;
                default:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetTop");
                    break;
            }
        }

        private void LinkFleetEdit()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetEdit");
        }

        /// <summary>
        /// Uses the same town gate as LinkTown, ending in the TownEmployment scene.
        /// </summary>
        private void LinkEmployment()
        {
            var isOpen = SingletonClass<Home.HomeModel>.Instance.IsTownReleased;
            if (isOpen)
            {
                var townId = selectModel.LinkId;
                SingletonClass<Home.Port.TownModel>.Instance.TownId = townId;
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("TownEmployment");
            }
            else
            {
                const string title = "確認";
                const string message = "メインストーリーを進行させることで\n利用可能になります\n移動しますか？";
                PopupWindowManager.OpenSelect(title, message, () =>
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("StageSea");
                });
            }
        }

        /// <summary>
        /// Uses the same town gate as LinkTown, ending in the Expedition scene.
        /// </summary>
        private void LinkExpedition()
        {
            var isOpen = SingletonClass<Home.HomeModel>.Instance.IsTownReleased;
            if (isOpen)
            {
                var townId = selectModel.LinkId;
                SingletonClass<Home.Port.TownModel>.Instance.TownId = townId;
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Expedition");
            }
            else
            {
                const string title = "確認";
                const string message = "メインストーリーを進行させることで\n利用可能になります\n移動しますか？";
                PopupWindowManager.OpenSelect(title, message, () =>
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("StageSea");
                });
            }
        }

        private void LinkFleetTop()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetTop");
        }

        /// <summary>
        /// Here LinkId is a sea id. The three story links differ only in the difficulty they pass,
        /// and the world model returns the scene to open.
        /// </summary>
        private void LinkNormalStory()
        {
            var seaId = selectModel.LinkId;
            SingletonClass<Stage.World.WorldModel>.Instance.LoadSelectedDifficultySea(sceneName =>
            {
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(sceneName);
            }, seaId, Stage.Sea.AreaDifficulty.Normal);
        }

        private void LinkHardStory()
        {
            var seaId = selectModel.LinkId;
            SingletonClass<Stage.World.WorldModel>.Instance.LoadSelectedDifficultySea(sceneName =>
            {
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(sceneName);
            }, seaId, Stage.Sea.AreaDifficulty.Hard);
        }

        private void LinkVeryHardStory()
        {
            var seaId = selectModel.LinkId;
            SingletonClass<Stage.World.WorldModel>.Instance.LoadSelectedDifficultySea(sceneName =>
            {
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(sceneName);
            }, seaId, Stage.Sea.AreaDifficulty.VeryHard);
        }

        private void LinkProfile()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("UserProfile");
        }
    }
}
