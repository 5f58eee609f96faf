/*
 * Singleton state for daily stages: it holds the daily id, the chosen difficulty and the stage
 * models keyed by stage id. LoadStage requests the stage list for DailyId and, on success,
 * refreshes consecutive counts, tickets and stamina before rebuilding StageList. LoadStart chains
 * that load to a scene name and falls back to event select or Home. SetBattleModel hands a chosen
 * stage to the battle and sally models.
 */
using System;
using System.Collections.Generic;
using VELBEVEX.Network;
using Marine.Battle;
using Marine.Menu.Stage.Sea;
using Marine.Menu.Sally;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Daily
{
    public class DailyModelManager : SingletonClass<DailyModelManager>
    {
        public Dictionary<int, DailyStageModel> StageList = new Dictionary<int, DailyStageModel>();

        private AreaDifficulty difficulty = AreaDifficulty.Normal;

        public int DailyId { get; set; }



        public AreaDifficulty Difficulty
        {
            get { return difficulty; }
        }

        public bool HasDifficulty
        {
            // An enum's GetHashCode returns its underlying value, so this is true for any
            // difficulty whose value is above zero.
            get { return Difficulty.GetHashCode() > 0; }
        }

        public void SetBattleModel(DailyStageModel dailyModel)
        {
            BattleModel.Instance.SetBattleType(BattleModel.BattleType.Daily);
            // Pairs the manager's current DailyId with the stage id, so DailyId must be set before
            // this is called.
            BattleModel.Instance.SetSelectedQuestAndStageId(DailyId, dailyModel.Id);
            SallyModelManager.Instance.EnemyInfo = dailyModel.Enemy;
        }

        public void LoadStage(Action onSuccess,System.Action<NetworkException> onError = null)
        {
            // Without a server connection, onSuccess runs straight away and StageList keeps its
            // old contents.
            if (NetworkManager.Config.IsConnectServer)
            {
                var dailyStageList = new DailyStageList(DailyId);
                dailyStageList.OnRequestAsObservable().Subscribe(x =>
                {
                    // The list is cleared before it is refilled; Dictionary.Add throws if the
                    // response holds two stages with the same Id.
                    Clear();
                    var responseData = x.ResponseData;
                    SallyModelManager.Instance.UpdateConsecutive(responseData.Player.ConsecutiveCount,responseData.Player.ConsecutiveVipRank);

                    for (int i = 0; i < responseData.Player.TicketList.Length; i++)
                    {
                        SingletonClass<ItemManager>.Instance.SetData(responseData.Player.TicketList[i]);
                    }

                    SingletonClass<GameModel>.Instance.PlayerModel.Update(responseData.Player.Stamina);

                    for (int i = 0; i < responseData.StageList.Length; i++)
                    {
                        var player = new DailyStageModel(responseData.StageList[i]);
                        StageList.Add(player.Id, player);
                    }

                    onSuccess();
                },ex =>
                {
                    var e = (NetworkException)ex;
                    // Errors other than ErrorLevel.Others go to onError when one is given. Others
                    // shows the network error popup and does not call onError.
                    if (e.ErrorLevel != ErrorLevel.Others)
                    {
                        if (onError != null)
                            onError(ex as NetworkException);
                    }
                    else
                    {
                        PopupWindowManager.NetworkError(e.Message);
                    }
                });
            }
            else
            {
                onSuccess();
            }
        }
        
        public void LoadStart(SceneNameDelegate completedEvent, bool isFromBattle = true)
        {
            LoadStage(() =>
            {
                completedEvent("DailyStageSelect");
            }, error =>
            {
                // If the stage load fails, the event list is tried next, and a failure there sends
                // the player to Home.
                EventModelManager.Instance.LoadEvent(() =>
                {
                    completedEvent("EventSelect");
                }, () =>
                {
                    completedEvent("Home");
                });
            });
        }

        /// <summary>
        /// 難易度を保存する
        /// </summary>
        /// <param name="areaDifficulty"></param>
        public void SaveDifficulty(AreaDifficulty areaDifficulty)
        {
            difficulty = areaDifficulty;
        }

        /// <summary>
        /// 難易度をクリアする
        /// </summary>
        public void ClearDifficulty()
        {
            difficulty = AreaDifficulty.Normal;
        }

        public void Clear()
        {
            StageList.Clear();
        }
    }
}
