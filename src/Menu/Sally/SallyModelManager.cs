/*
 * Holds the shared state for preparing a sortie: the chosen fleet, formation, friend and enemy
 * info, the three ration slots and the results of repeated battles. LoadSallyInfo and
 * LoadFriendList choose a network command from BattleModel's current battle type. On success they
 * fill PlayerInfoModel, the ration master list or the friend list, then invoke the caller's
 * callback. Refresh must run before UpdateInfo, SetEmptyRations or SetCurrentRation, because only
 * Refresh creates the three reactive slots those methods index into. QuestContinuousPlay and
 * DailyContinuousPlay send a repeated-battle request and merge its rewards into GameModel and
 * ItemManager.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using VELBEVEX.Text;
using UniRx;
using Marine;
using Marine.Battle;
using Marine.Tutorial;
using VELBEVEX.Network;
using Marine.Menu.Sally.Consecutive;
using Marine.Menu.Stage.Area;

namespace Marine.Menu.Sally
{
    /// <summary>
    /// One shared instance comes from SingletonClass; presenters reach it as
    /// SallyModelManager.Instance.
    /// </summary>
    public class SallyModelManager : SingletonClass<SallyModelManager>
    {
        /// <summary>
        /// Zero-based index into GameModel.FleetModelList, read by FleetState and SelectFleetModel;
        /// FleetIndex keeps a saved copy that LoadFleet restores.
        /// </summary>
        public int CurrentFleetIndex { get; set; } 
        public int CurrentEnemyIndex { get; set; }
        /// <summary>
        /// InitFormationId sets CurrentFormationId and FormationId to the same value taken from the
        /// fleet.
        /// </summary>
        public int CurrentFormationId { get; set; }
        public int FormationId { get; set; }
        public AreaStageModel SelectedAreaStageModel { get;set; }

        public string FriendCode { get; set; }
        /// <summary>
        /// Looks up the selected friend by FriendCode and yields null when no entry has that code.
        /// FriendCode starts as an empty string, so ContainsKey is not handed null unless a caller
        /// assigns null.
        /// </summary>
        public SallyFriendModel FriendModel { get { return friendList.ContainsKey(FriendCode) ? friendList[FriendCode] : null; } }

        public FleetModel SelectFleetModel { get { return GameModel.Instance.FleetModelList[CurrentFleetIndex]; } }

        /// <summary>
        /// True once any friend entry exists, so a load that returned no friends still reads as not
        /// loaded.
        /// </summary>
        public bool IsLoadedFriendList { get { return friendList.Count > 0; } }
        public int OthersGetPoint { get; private set; }
        public int FriendGetPoint { get; private set; }

        public SallyEnemyModel EnemyInfo { get; set; }
        public PlayerInfoModel PlayerInfoModel { get; private set; }
        public int FleetIndex { get; set; }
        public int EditingRationId { get { return editingRationId; } }
        public const int EmptyId = 0;
        /// <summary>
        /// After Refresh this holds three reactive slots, each with a recipe id or
        /// RationModel.EmptyRationId.
        /// </summary>
        public List<ReactiveProperty<int>> RationIds { get { return rationIds; } }
        public Dictionary<string, SallyFriendModel> FriendList { get { return friendList; } }
        public float FriendListScroll { get; set; }
        public Dictionary<int, RationModel> RationList { get { return rationList; } }
        public bool HasSallyInfo { get { return PlayerInfoModel != null; } }

        /// <summary>
        /// Refresh sets this to -1, so SetEditingRation must run before SetCurrentRation, or the
        /// list indexer throws.
        /// </summary>
        private int editingRationIndex; // 今編集しているレーションの欄
        private int editingRationId; // 今編集しているレーションのid
        private List<ReactiveProperty<int>> rationIds = new List<ReactiveProperty<int>>(); // レーションのid達
        private Dictionary<string, SallyFriendModel> friendList = new Dictionary<string, SallyFriendModel>();
        private Dictionary<int, RationModel> rationList = new Dictionary<int, RationModel>();

        public List<ConsecutiveResultModel> ConsecutiveResultList = new List<ConsecutiveResultModel>();



        /// <summary>
        /// The checks run in a fixed order and the first match wins: no ship, then expedition, then
        /// cost. A fleet that is both empty and on expedition reports NoShip.
        /// </summary>
        public SallyState FleetState
        {
            get
            {
                FleetModel fleetModel = GameModel.Instance.FleetModelList[CurrentFleetIndex];

                // 艦が一隻も存在しない
                var hasNoShip = !fleetModel.ShipList.Any(ship => ship != null && ship.Id != 0);
                if (hasNoShip)
                {
                    return SallyState.NoShip;
                }

                // 艦隊が遠征中
                if (fleetModel.Expedition.IsExpedition)
                {
                    return SallyState.IsExpedition;
                }

                // 艦隊の総コストが最大コストを超えている
                int totalCost = fleetModel.GetCost();
                int maxCost = GameModel.Instance.PlayerModel.ContentsLimit.FleetCost;
                // Equal cost is allowed: with a limit of 100, a total of 100 gives None and 101
                // gives IsCostOver.
                if (totalCost > maxCost)
                {
                    return SallyState.IsCostOver;
                }

                // それ以外なら出港出来る
                return SallyState.None;
            }
        }


        // 出撃中のreaction prop用 ==============================

        public bool IsEmptyAllRations 
        { 
            get
            {
                // Also true when rationIds is empty, since All returns true when there are no
                // elements.
                return rationIds.All(l => l.Value == RationModel.EmptyRationId);
            }
        }

        public int TotalNeedFood
        {
            get
            {
                // Sums NeedFood over the filled slots: ids [1, 0, 3] whose recipes need 5 and 2
                // food give 7. Every non-empty id must be a key of rationList, or the indexer
                // throws KeyNotFoundException.
                int retVal = 0;
                for (int i = 0; i < rationIds.Count; i++)
                {
                    int rid = rationIds[i].Value;
                    if (rid != RationModel.EmptyRationId)
                    {
                        retVal += rationList[rid].NeedFood;
                    }
                }
                return retVal;
            }
        }

        public int ConsecutiveVipRank { get; private set; }

        /// <summary>
        /// Sets the required VIP rank and the remaining count together. The continuous-play
        /// handlers pass the current rank back, so only the count changes.
        /// </summary>
        public void UpdateConsecutive(int consecutiveCount, int consecutiveVipRank)
        {
            ConsecutiveVipRank = consecutiveVipRank;
            ConsecutiveCount = consecutiveCount;
        }

        /// <summary>
        /// The player qualifies when their VIP rank is at least the required one. With a required
        /// rank of 3, a player at rank 5 gives true and a player at rank 2 gives false.
        /// </summary>
        public bool CanConsecutive { get { return ConsecutiveVipRank <= GameModel.Instance.PlayerModel.VipRank; } }

        /// <summary>
        /// 連戦回数
        /// </summary>
        public int ConsecutiveCount { get; private set; }

        public bool HasConsecutiveResult { get { return ConsecutiveResultList != null && ConsecutiveResultList.Count > 0; } }

        public void ClearConsecutiveResultList()
        {
            ConsecutiveResultList.Clear();
        }

        /// <summary>
        /// 連戦可能判定
        /// </summary>
        public bool IsReadyToConsecutive(bool isStageCleared, bool isEnoughStamina)
        {
            // All four conditions must hold. A ConsecutiveCount of zero blocks repeat battles even
            // when the stage is cleared and stamina is enough.
            return CanConsecutive
                && isStageCleared
                && ConsecutiveCount > 0
                && isEnoughStamina;
        }

        // =====================================================

        public SallyModelManager()
        {
            // Starting from an empty string keeps the FriendModel lookup from receiving a null
            // key.
            this.FriendCode = string.Empty;
        }

        /// <summary>
        /// 出撃に必要なマスターIDや所持情報を受信
        /// </summary>
        public void LoadSallyInfo(int questId, int stageId, System.Action succeededEvent, System.Action<VELBEVEX.Network.NetworkException> errorEvent)
        {
            // After the tutorial, the command type follows the current battle type. Any other
            // battle type sends no request and calls neither callback.
            if (GameManager.IsTutorialEnd)
            {
                switch (BattleModel.Instance.CurrentBattleType)
                {
                    case BattleModel.BattleType.Quest:
                        // Every branch handles its response the same way. PlayerInfoModel is
                        // assigned before UpdateInfo because UpdateInfo reads it, and all state is
                        // set before succeededEvent runs.
                        LoadSallyInfo<VELBEVEX.Network.QuestSallyInfo>(questId, stageId,
                        (commandData) =>
                        {
                            var responseData = commandData.ResponseData;
                            PlayerInfoModel = new PlayerInfoModel(responseData.Player.Food, responseData.Player.MainFleetId, responseData.Player.RationRecipeIds);
                            SetRationList(responseData.Master.RationRecipeList);
                            UpdateInfo();
                            succeededEvent();
                        }, errorEvent);
                        break;

                    case BattleModel.BattleType.Tree:
                        LoadSallyInfo<VELBEVEX.Network.TreeSallyInfo>(questId, stageId,
                        (commandData) =>
                        {
                            var responseData = commandData.ResponseData;
                            PlayerInfoModel = new PlayerInfoModel(responseData.Player.Food, responseData.Player.MainFleetId, responseData.Player.RationRecipeIds);
                            SetRationList(responseData.Master.RationRecipeList);
                            UpdateInfo();
                            succeededEvent();
                        }, errorEvent);
                        break;
                    
                    case BattleModel.BattleType.Daily:
                        LoadSallyInfo<VELBEVEX.Network.DailySallyInfo>(questId, stageId,
                       (commandData) =>
                       {
                           var responseData = commandData.ResponseData;
                           PlayerInfoModel = new PlayerInfoModel(responseData.Player.Food, responseData.Player.MainFleetId, responseData.Player.RationRecipeIds);
                           SetRationList(responseData.Master.RationRecipeList);
                           UpdateInfo();
                           succeededEvent();
                       }, errorEvent);
                        break;

                    case BattleModel.BattleType.Competition:
                        LoadSallyInfo<VELBEVEX.Network.CompetitionSallyInfo>(questId, stageId,
                        (commandData) =>
                        {
                            var responseData = commandData.ResponseData;
                            PlayerInfoModel = new PlayerInfoModel(responseData.Player.Food, responseData.Player.MainFleetId, responseData.Player.RationRecipeIds);
                            SetRationList(responseData.Master.RationRecipeList);
                            UpdateInfo();
                            succeededEvent();
                        }, errorEvent);
                        break;
                }
            }
            else
            {
                // During the tutorial, the tutorial step advances first and the tutorial API
                // supplies the data. errorEvent is not passed on in this path, so it is never
                // called here.
                TutorialModel.Instance.Next();
                TutorialModel.Instance.LoadApi<TutorialSallyInfo>(
                (commandData) =>
                {
                    var responseData = commandData.ResponseData;
                    PlayerInfoModel = new PlayerInfoModel(responseData.Player.Food, responseData.Player.MainFleetId, responseData.Player.RationRecipeIds);
                    SetRationList(responseData.Master.RationRecipeList);
                    UpdateInfo();
                    succeededEvent();
                });
            }
        }

        private void LoadSallyInfo<T>(int questId, int stageId, System.Action<T> succeededEvent, System.Action<VELBEVEX.Network.NetworkException> errorEvent
            ) where T : VELBEVEX.Network.CommandBase, new()
        {
            // The command is built through Activator with questId and stageId, so T needs a
            // constructor that takes those two ints; the new() constraint does not guarantee one.
            var command = System.Activator.CreateInstance(typeof(T), questId, stageId) as T;
            command.OnRequestAsObservable().Subscribe(
                x =>
                {
                    succeededEvent(x);
                },
                ex =>
                {
                    // Any error reaches errorEvent as a NetworkException.
                    errorEvent((VELBEVEX.Network.NetworkException)ex);
                }
            );
        }

        public void LoadFriendList(System.Action onSuccess, System.Action<VELBEVEX.Network.NetworkException> errorEvent)
        {
            // Reset to 1 on every load, before the request and whatever its outcome.
            FriendListScroll = 1;

            // Without a server connection, dummy friends are made and onSuccess runs at once.
            if (NetworkManager.Config.IsConnectServer)
            {
                switch (BattleModel.Instance.CurrentBattleType)
                {
                    case BattleModel.BattleType.Quest:
                        LoadFriendList<QuestFriendList>(
                            (commandData) =>
                            {
                                var responseData = commandData.ResponseData;
                                SetFriendData(responseData.OthersGetPoint, responseData.FriendGetPoint, responseData.FriendList);
                                onSuccess();
                            }, errorEvent);
                        break;

                    case BattleModel.BattleType.Tree:
                        LoadFriendList<TreeFriendList>(
                            (commandData) =>
                            {
                                var responseData = commandData.ResponseData;
                                SetFriendData(responseData.OthersGetPoint, responseData.FriendGetPoint, responseData.FriendList);
                                onSuccess();
                            }, errorEvent);
                        break;

                    case BattleModel.BattleType.Daily:
                        LoadFriendList<DailyFriendList>(
                            (commandData) =>
                            {
                                var responseData = commandData.ResponseData;
                                SetFriendData(responseData.OthersGetPoint, responseData.FriendGetPoint, responseData.FriendList);
                                onSuccess();
                            }, errorEvent);
                        break;

                    case BattleModel.BattleType.Competition:
                        LoadFriendList<CompetitionFriendList>(
                            (commandData) =>
                            {
                                var responseData = commandData.ResponseData;
                                SetFriendData(responseData.OthersGetPoint, responseData.FriendGetPoint, responseData.FriendList);
                                onSuccess();
                            }, errorEvent);
                        break;
                }
            }
            else
            {
                SetDummyFriend();
                onSuccess();
            }
        }

        private void LoadFriendList<T>(System.Action<T> succeededEvent, System.Action<VELBEVEX.Network.NetworkException> errorEvent
            ) where T : VELBEVEX.Network.CommandBase, new()
        {
            // Unlike the sally-info loader, the friend commands are made with their parameterless
            // constructor.
            var command = new T();
            command.OnRequestAsObservable().Subscribe(
                data =>
                {
                    succeededEvent(data);
                },
                ex =>
                {
                    // The as cast gives errorEvent null when the exception is not a
                    // NetworkException.
                    errorEvent(ex as VELBEVEX.Network.NetworkException);
                }
            );
        }

        /// <summary>
        /// Sends one request that plays the stage sallyCount times. With no server connection,
        /// nothing is sent and neither callback runs.
        /// </summary>
        public void QuestContinuousPlay(int questId, int stageId, int sallyCount, System.Action onSuccess, System.Action<VELBEVEX.Network.NetworkException> onError)
        {

            if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer)
            {

                var command = new VELBEVEX.Network.QuestContinuousPlay(questId, stageId, sallyCount);
                command.OnRequestAsObservable().Subscribe(
                    data =>
                        {
                            var responseData = data.ResponseData;

                            //  スタミナ情報を更新
                            GameModel.Instance.PlayerModel.Update(responseData.Player.Stamina);
                            // Only the remaining count comes from the response; the required VIP
                            // rank stays unchanged.
                            UpdateConsecutive(responseData.Player.ConsecutiveCount, ConsecutiveVipRank);

                            // リザルト入れ替え
                            ConsecutiveResultList.Clear();
                            // Results are replaced, not appended, so the list holds only the
                            // latest run.
                            for (int i = 0; i < responseData.ResultList.Length; i++)
                            {
                                var model = new ConsecutiveResultModel(responseData.ResultList[i]);
                                ConsecutiveResultList.Add(model);
                            }

                            // レアドロップ
                            foreach (var updateItem in responseData.UpdateItemList)
                            {
                                // Drops are merged into the local models before onSuccess, so the
                                // next screen sees the new items, ships, crew and parts.
                                ItemManager.Instance.AddPresent(updateItem);
                            }

                            foreach (var updateShip in responseData.UpdateShipList)
                            {
                                GameModel.Instance.AddShip(updateShip);
                            }

                            foreach (var updateCrew in responseData.UpdateCrewList)
                            {
                                GameModel.Instance.AddCrew(updateCrew);
                            }

                            foreach (var updateParts in responseData.UpdatePartsList)
                            {
                                GameModel.Instance.AddParts(updateParts);
                            }

                            onSuccess();
                        },
                        // 対障害型エラー
                        ex =>
                        {
                            var exception = (VELBEVEX.Network.NetworkException)ex;
                            // Errors of level Others go to a network-error popup and onError is
                            // not called; every other level is passed to the caller.
                            if (exception.ErrorLevel != VELBEVEX.Network.ErrorLevel.Others)
                            {
                                onError(ex as VELBEVEX.Network.NetworkException);
                            }
                            else
                            {
                                PopupWindowManager.NetworkError(exception.Message);
                            }
                        });
            }    
        }


        /// <summary>
        /// Follows the same flow as QuestContinuousPlay, but sends the daily command keyed by
        /// dailyId.
        /// </summary>
        public void DailyContinuousPlay(int dailyId, int stageId, int sallyCount, System.Action onSuccess, System.Action<VELBEVEX.Network.NetworkException> onError)
        {

            if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer)
            {
                var command = new VELBEVEX.Network.DailyContinuousPlay(dailyId, stageId, sallyCount);
                command.OnRequestAsObservable().Subscribe(
                    data =>
                    {
                        var responseData = data.ResponseData;

                            //  スタミナ情報を更新
                            GameModel.Instance.PlayerModel.Update(responseData.Player.Stamina);
                        UpdateConsecutive(responseData.Player.ConsecutiveCount, ConsecutiveVipRank);

                            // リザルト入れ替え
                            ConsecutiveResultList.Clear();
                        for (int i = 0; i < responseData.ResultList.Length; i++)
                        {
                            var model = new ConsecutiveResultModel(responseData.ResultList[i]);
                            ConsecutiveResultList.Add(model);
                        }

                            // レアドロップ
                            foreach (var updateItem in responseData.UpdateItemList)
                        {
                            ItemManager.Instance.AddPresent(updateItem);
                        }

                        foreach (var updateShip in responseData.UpdateShipList)
                        {
                            GameModel.Instance.AddShip(updateShip);
                        }

                        foreach (var updateCrew in responseData.UpdateCrewList)
                        {
                            GameModel.Instance.AddCrew(updateCrew);
                        }

                        foreach (var updateParts in responseData.UpdatePartsList)
                        {
                            GameModel.Instance.AddParts(updateParts);
                        }

                        onSuccess();
                    },
                        // 対障害型エラー
                        ex =>
                        {
                            var exception = (VELBEVEX.Network.NetworkException)ex;
                            if (exception.ErrorLevel != VELBEVEX.Network.ErrorLevel.Others)
                            {
                                onError(ex as VELBEVEX.Network.NetworkException);
                            }
                            else
                            {
                                PopupWindowManager.NetworkError(exception.Message);
                            }
                        });
            }
        }

        private void UpdateInfo()
        {
            // Fleet ids are one-based and the list index is zero-based: MainFleetId 2 selects
            // index 1. Both the working index and the saved index receive it.
            CurrentFleetIndex = FleetIndex = this.PlayerInfoModel.MainFleetId - 1;
            InitFormationId(PlayerInfoModel.MainFleetId);

            // レーション更新
            bool hasRationList = this.PlayerInfoModel.RationRecipeIds != null && this.PlayerInfoModel.RationRecipeIds.Length > 0;
            // Without recipe ids, the slots keep their earlier values. Each id is written into the
            // slot at the same position, which needs the three slots from Refresh and allows at
            // most three ids.
            if (hasRationList)
            {
                for (int i = 0; i < this.PlayerInfoModel.RationRecipeIds.Length; i++)
                {
                    rationIds[i].Value = this.PlayerInfoModel.RationRecipeIds[i];
                }
            }
        }

        /// <summary>
        /// Adds to the existing friendList without clearing it first; a FriendCode already present
        /// makes Dictionary.Add throw. ReleaseFriend is what empties the list.
        /// </summary>
        private void SetFriendData(int othersGetPoint, int friendGetPoint, VELBEVEX.Network.Common.FriendData[] datas)
        {
            OthersGetPoint = othersGetPoint;
            FriendGetPoint = friendGetPoint;

            for (int i = 0; i < datas.Length; ++i)
            {
                SallyFriendModel model = new SallyFriendModel(datas[i]);
                friendList.Add(model.FriendCode, model);
            }

            if (0 < friendList.Count)
            {
                // The first key in the dictionary's enumeration becomes the default friend; with
                // no friends, the code is the string "0".
                FriendCode = friendList.Keys.ToArray()[0];
            }
            else
            {
                FriendCode = 0.ToString();
            }
        }

        /// <summary>
        /// 次回出撃までに変更したリソースをデフォルトに戻す
        /// </summary>
        public void Refresh()
        {
            rationIds.Clear();
            rationList.Clear();


            // 空の配列を予め確保しておく
            // 後で、取得したものと入れ替える
            for (int i = 0; i < 3; ++i)
            {
                // Creates exactly three empty slots, the count that UpdateInfo, SetEmptyRations
                // and RationBasePresenter.CreateButtons index into.
                rationIds.Add(new ReactiveProperty<int>(RationModel.EmptyRationId));
            }

            // 一応初期値は入れておく
            editingRationIndex = -1;
            editingRationId = RationModel.EmptyRationId;

        }

        public void SaveFleet()
        {
            // SaveFleet and LoadFleet copy between the working index and the saved one; LoadFleet
            // also returns the restored index.
            FleetIndex = CurrentFleetIndex;
        }

        public int LoadFleet()
        {
            CurrentFleetIndex = FleetIndex;
            return CurrentFleetIndex;
        }

        public void SetRationList(VELBEVEX.Network.Common.RationRecipeData[] datas)
        {
            // Each call makes a new dictionary, so the previous master list is dropped. A repeated
            // Id in datas makes Add throw.
            rationList = new Dictionary<int, RationModel>();

            // 受信
            foreach (var data in datas)
            {
                rationList.Add(data.Id, new RationModel(data));
            }
        }

        public void SetCurrentRation()
        {
            // Writes the edited id into the edited slot; the ReactiveProperty's subscribers are
            // notified when the value changes.
            rationIds[editingRationIndex].Value = editingRationId;
        }

        public void SetDefaultRation()
        {
            // Puts recipe id 1 into the first slot and leaves the other slots as they are.
            rationIds[0].Value = 1;
        }

        /// <summary>
        /// 重複IDを取り除いた配列を返す
        /// </summary>
        public RationModel[] GetUniqueRationList(int[] removeRationIds)
        {
            // Returns every master ration except those whose id is listed. Ids {1, 2, 3, 4} with
            // removeRationIds [2, 4] give [1, 3], in the dictionary's enumeration order.
            var modelList = rationList.Values.ToList<RationModel>();

            // 内部でループを実装するため取り除けるが、危険なのでforを使う
            for (int i = 0; i < removeRationIds.Length; i++)
            {
                // The lambda captures i, but RemoveAll runs it immediately, so each pass sees the
                // current index.
                modelList.RemoveAll(model => model.RationId == removeRationIds[i]);
            }

            return modelList.ToArray();
        }

        /// <summary>
        /// Chooses the slot and the id together; SetEditingRationId below changes only the id and
        /// keeps the slot.
        /// </summary>
        public void SetEditingRation(int index, int rationId)
        {
            editingRationIndex = index;
            editingRationId = rationId;
        }

        public void SetEditingRationId(int rationId)
        {
            editingRationId = rationId;
        }

        public void SetEmptyRations()
        {
            // Requires the three slots that Refresh creates.
            for (int i = 0; i < 3; i++)
            {
                rationIds[i].Value = RationModel.EmptyRationId;
            }
        }

        public void InitFormationId(int fleetId)
        {
            // Takes the formation stored on the fleet with that id and sets both the working and
            // the saved value.
            this.FormationId = this.CurrentFormationId = GameModel.Instance.GetFleetModelFromID(fleetId).FormationId;
        }

        public void ReleaseFriend()
        {
            friendList.Clear();
        }

        public void ReleaseSallyInfo()
        {
            this.PlayerInfoModel = null;
        }

        public void SetDummyFriend()
        {
            // Used when there is no server connection: it sets fixed points of 10 and 20 and adds
            // ten friends from the parameterless constructor. Unlike SetFriendData, it clears the
            // list first.
            OthersGetPoint = 10;
            FriendGetPoint = 20;

            friendList.Clear();
            for (int i = 0; i < 10; ++i)
            {
                SallyFriendModel model = new SallyFriendModel();
                friendList.Add(model.FriendCode, model);
            }

            FriendCode = friendList.Keys.ToArray()[0];
        }
    }
}
