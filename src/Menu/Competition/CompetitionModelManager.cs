/*
 * Holds the competition data received from the server, plus the stage list for the competition
 * chosen by CompetitionId, which callers must set before loading. LoadCompetition and LoadStage
 * each send one request for that id. On success both push the player's tickets into ItemManager
 * and the stamina into the player model, then store their own data and call onSuccess. LoadStart
 * and the top scene use LoadCompetition to enter the competition, and SetBattleModel hands a
 * chosen stage to the battle and sortie models.
 */
using VELBEVEX;
using VELBEVEX.Network;
using System;
using System.Collections.Generic;
using UniRx;
using Marine.Battle;

namespace Marine.Menu.Competition {
    /// <summary>
    /// 競争イベントのモデルマネージャー
    /// </summary>
    public class CompetitionModelManager : SingletonClass<CompetitionModelManager> {
        
        /// <summary>
        /// Key for both requests and for the Competition lookup; changing it after loading makes
        /// Competition read a different entry.
        /// </summary>
        public int CompetitionId { get; set; }

        private Dictionary<int, CompetitionModel> competitionList = new Dictionary<int, CompetitionModel>();
        /// <summary>
        /// 競争イベントリスト
        /// </summary>
        public Dictionary<int, CompetitionModel> CompetitionList => competitionList;

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException when no competition with
        /// CompetitionId is stored, e.g. before LoadCompetition succeeds or after Clear.
        /// </summary>
        public CompetitionModel Competition => competitionList[CompetitionId];


        /// <summary>
        /// Stages keyed by stage Id, refilled by LoadStage and read by the stage select presenter.
        /// </summary>
        public Dictionary<int, CompetitionStageModel> StageList = new Dictionary<int, CompetitionStageModel>();
        
        /// <summary>
        /// 競争イベント情報を受信し、ゲームモデルにセットする
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onError"></param>
        public void LoadCompetition(Action onSuccess, Action<NetworkException> onError = null)
        {
            // Without a server connection nothing is sent and neither callback runs.
            if (NetworkManager.Config.IsConnectServer)
            {
                // Cleared before the request, so while it is pending or after a failure the list
                // is empty and Competition throws.
                Clear();
                var networkBase = new VELBEVEX.Network.Competition(CompetitionId);
                networkBase.OnRequestAsObservable<VELBEVEX.Network.Competition>()
                    .Subscribe(c =>
                    {
                        var resData = c.ResponseData;

                        GameModel gameModel = SingletonClass<GameModel>.Instance;
                        for (int i = 0; i < resData.Player.TicketList.Length; i++)
                        {
                            SingletonClass<ItemManager>.Instance.SetData(resData.Player.TicketList[i]);
                        }
                        // スタミナデータセット
                        gameModel.PlayerModel.Update(resData.Player.Stamina);

                        var model = new CompetitionModel(resData.Competition);
                        // A model whose Id is already present is not replaced; the earlier entry
                        // stays.
                        if (!competitionList.ContainsKey(model.Id))
                        {
                            competitionList.Add(model.Id, model);
                        }

                        onSuccess.Invoke();
                    },
                    ex => {
                        onError?.Invoke((NetworkException)ex);
                    });
            }
        }

        /// <summary>
        /// Routes the scene change through completedEvent. Success goes to CompetitionTop. An error
        /// of level Others shows the message, then reloads the event list and goes to EventSelect
        /// from its first callback or Home from its second. Errors of any other level get no
        /// handling here.
        /// </summary>
        public void LoadStart(SceneNameDelegate completedEvent, bool isFromBattle = true)
        {
            LoadCompetition(
                onSuccess: () => {
                    completedEvent.Invoke("CompetitionTop");
                },
                onError: (error) => {
                    if (error.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(error.Message, () => {
                            Sally.EventModelManager.Instance.LoadEvent(
                                () => {
                                    completedEvent.Invoke("EventSelect");
                                },
                                () => {
                                    completedEvent.Invoke("Home");
                                }
                            );
                        });
                    }
                }
            );
        }

        /// <summary>
        /// Marks the next battle as a competition battle keyed by competitionId and the stage Id,
        /// and passes the stage's enemy to the sortie model for the screens that follow.
        /// </summary>
        public void SetBattleModel(int competitionId, CompetitionStageModel stageModel)
        {
            BattleModel.Instance.SetBattleType(BattleModel.BattleType.Competition);
            BattleModel.Instance.SetSelectedQuestAndStageId(competitionId, stageModel.Id);

            Menu.Sally.SallyModelManager.Instance.EnemyInfo = stageModel.Enemy;
        }

        /// <summary>
        /// ステージ情報を受信し、モデルにセットする
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onError"></param>
        public void LoadStage(Action onSuccess, Action<NetworkException> onError = null)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                var networkBase = new CompetitionStageList(CompetitionId);
                networkBase.OnRequestAsObservable<CompetitionStageList>()
                    .Subscribe(c =>
                    {
                        // Cleared only once a response arrives, so a failed request leaves the
                        // previous stages in place.
                        StageList.Clear();
                        var resData = c.ResponseData;
                        GameModel gameModel = SingletonClass<GameModel>.Instance;
                        for (int i = 0; i < resData.Player.TicketList.Length; i++)
                        {
                            SingletonClass<ItemManager>.Instance.SetData(resData.Player.TicketList[i]);
                        }
                        // スタミナデータセット
                        gameModel.PlayerModel.Update(resData.Player.Stamina);

                        for (int i = 0; i < resData.StageList.Length; i++)
                        {
                            var model = new CompetitionStageModel(resData.StageList[i]);
                            // Dictionary.Add throws ArgumentException if two stages in the
                            // response share an Id.
                            StageList.Add(model.Id, model);
                        }

                        onSuccess.Invoke();
                    },
                    ex => {
                        var ne = (NetworkException)ex;
                        // Errors not of level Others go straight to onError; Others errors are
                        // decided by result code, and each first shows a popup with the server
                        // message.
                        if (ne.ErrorLevel != ErrorLevel.Others)
                        {
                            onError?.Invoke((NetworkException)ex);
                        }
                        else {
                            switch ((NetworkResultCode)ne.ErrorId)
                            {
                                case NetworkResultCode.CompetitionNotOpen:
                                    PopupWindowManager.NetworkError(ne.Message, () =>
                                    {
                                        MenuManager.Instance.ChangeScene("EventSelect");
                                    });
                                    break;
                                // Only this code reaches onError after the popup;
                                // CompetitionNotOpen and every other code move to EventSelect
                                // instead.
                                case NetworkResultCode.CompetitionBossDefeate:
                                    PopupWindowManager.NetworkError(ne.Message, () =>
                                    {
                                        onError?.Invoke((NetworkException)ex);
                                    });
                                    break;
                                // それ以外のエラー
                                default:
                                    PopupWindowManager.NetworkError(ne.Message, () =>
                                    {
                                        MenuManager.Instance.ChangeScene("EventSelect");
                                    });
                                    break;
                            }
                        }
                    });
            }
            else
            {
                // Offline, success is reported at once with StageList left as it was.
                onSuccess.Invoke();
            }
        }

        public void Clear()
        {
            competitionList.Clear();
        }
    }

}
