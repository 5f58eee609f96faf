/*
 * Holds the state of one battle in a single shared instance and drives its round trip with the
 * server. Menus first store the battle type and the chosen quest, stage, fleet, formation,
 * rations, friend or enemy through the setters. SendBattlePlayRequest then fills in defaults for
 * missing IDs and, for each battle type, sends a play request, runs the battle logic locally on
 * the returned data, reports the outcome in a second result request and builds the result model
 * before calling back. Fixed ship lists and animation scripts are registered through their
 * setters, and MoveToAppropriateScene leaves the battle by loading the menu scene for the type and
 * then calling ClearData to reset the state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Marine.Battle.Logic;
using Marine.Battle.Script;
using Marine.Menu;
using Marine.Menu.Daily;
using Marine.Menu.PvP;
using Marine.Menu.Stage.World;
using Marine.Menu.Tree;
using Marine.Tutorial;
using UnityEngine;
using Random = UnityEngine.Random;
using VELBEVEX.Network;
using UniRx;

namespace Marine.Battle
{
    /// <summary>
    /// バトルデータを扱うモデルクラス
    /// </summary>
    public class BattleModel : SingletonClass<BattleModel>
    {
		/// <summary>
		/// バトルタイプ
		/// </summary>
		public enum BattleType
        {
            /// <summary>
            /// None is the value ClearData resets to. SendBattlePlayRequest dispatches only Quest,
            /// Tree, Daily, PvP and Competition, and it sets Tutorial itself when the tutorial is
            /// not finished.
            /// </summary>
            None,
            Quest,      //本マップ
            Tree,       //任務の樹
            PvP,        //対人戦
            Daily,      //海軍演習
            GvG,        //ギルド対抗戦
            Competition,//争奪戦
            Tutorial,
        }

        /// <summary>
        /// 結果処理用のデータ構造体
        /// </summary>
        public struct ResultData
        {
            /// <summary>
            /// The win flag and the quota flags are stored as 1 or 0 rather than bool, and they are
            /// passed in that form to the result requests.
            /// </summary>
            public int isWin;
            public int[] isQuotas;
            /// <summary>
            /// Slots of the enemies defeated in the battle, sorted in ascending order without
            /// duplicates.
            /// </summary>
            public int[] defeatEnemySlots;
            /// <summary>
            /// Total HP the enemy ships have lost by the final phase. Only the Competition flow
            /// sends or uses it.
            /// </summary>
            public int totalDamageToEnemy;

            public ResultData(int isWin, int[] isQuotas, int[] defeatEnemySlots, int totalDamageToEnemy)
            {
                this.isWin = isWin;
                this.isQuotas = isQuotas;
                this.defeatEnemySlots = defeatEnemySlots;
                this.totalDamageToEnemy = totalDamageToEnemy;
            }
        }

        private BattleType currentBattleType;
        private int selectedQuestId;
        private int selectedStageId;
        private int selectedEnemyId;
        private CommonBattle.PlayerData battlePlayerData;
        private CommonBattle.EnemyData battleEnemyData;
        private CommonBattle.FieldData battleFieldData;
        private CommonBattle.MasterData battleMasterData;
        private BattleResultModel battleResult;
        private BattleLogicProcessor logicProcessor;
        private int selectedFleetId;
        private int selectedFormationId;
        private FriendModel selectedFriendModel;
        private int[] selectedRationIdArray;

        private int playerFormationId;
        private int enemyFormationId;
        /// <summary>
        /// Starts as Parallel1 until SetInitialData runs. ClearData later assigns the enum's zero
        /// value instead, which need not be Parallel1.
        /// </summary>
        private BattleApproachType engageType = BattleApproachType.Parallel1;
        /// <summary>
        /// These lists are created once and afterwards only cleared or refilled, so the properties
        /// always return the same list objects.
        /// </summary>
        private List<BattleLogicShipData> playerFixedShipDataList = new List<BattleLogicShipData>();
        private List<BattleLogicShipData> enemyFixedShipDataList = new List<BattleLogicShipData>();
        private List<BattleAnimationScript> animationScriptList = new List<BattleAnimationScript>();

        private bool isReplay;

        //タイムスケール
        private int timeScaleLevel = 1;
        /// <summary>
        /// Key under which ClearData saves the speed level and from which SendBattlePlayRequest
        /// reads it back. Valid levels are 1 to 3.
        /// </summary>
        private readonly string PLAYERPREFS_KEY_BATTLE_TIMESCALE = "BattleTimescaleLevel";

        /// <summary>
        /// Only these members set and read this flag, and ClearData does not reset it.
        /// </summary>
        private bool isDebugMode;
        public bool IsDebugMode { get { return isDebugMode; } }
        public void SetDebugMode(bool isDebugMode)
        {
            this.isDebugMode = isDebugMode;
        }
        /// <summary>
        /// 現在のバトルタイプ
        /// </summary>
        public BattleType CurrentBattleType { get { return currentBattleType; } }
        /// <summary>
        /// 現在選択されているクエストID
        /// </summary>
        public int SelectedQuestId { get { return selectedQuestId; } }
        /// <summary>
        /// 現在選択されているステージID
        /// </summary>
        public int SelectedStageId { get { return selectedStageId; } }
        /// <summary>
        /// 対人戦時の敵ID
        /// </summary>
        public int SelectedEnemyId { get { return selectedEnemyId; } }
        /// <summary>
        /// 選択されているフレンド
        /// </summary>
        public FriendModel SelectedFriendModel { get { return selectedFriendModel; } }

        public CommonBattle.PlayerData BattlePlayerData { get { return battlePlayerData; } }
        public CommonBattle.EnemyData BattleEnemyData { get { return battleEnemyData; } }
        public CommonBattle.FieldData BattleFieldData { get { return battleFieldData; } }
        public CommonBattle.MasterData BattleMasterData { get { return battleMasterData; } }
        /// <summary>
        /// バトルリザルトモデル
        /// </summary>
        public BattleResultModel BattleResult { get { return battleResult; } }
        public BattleLogicProcessor LogicProcessor { get { return logicProcessor; } }
        public int PlayerFormationId { get { return playerFormationId; } }
        public int EnemyFormationId { get { return enemyFormationId; } }
        public BattleApproachType EngageType { get { return engageType; } }
        public List<BattleLogicShipData> PlayerFixedShipDataList { get { return playerFixedShipDataList; } }
        public List<BattleLogicShipData> EnemyFixedShipDataList { get { return enemyFixedShipDataList; } }
        public List<BattleAnimationScript> AnimationScriptList { get { return animationScriptList; } }
        /// <summary>
        /// The setter stores any value without a range check. The 1 to 3 check runs only when
        /// SendBattlePlayRequest reloads the saved level.
        /// </summary>
        public int TimeScaleLevel { get { return timeScaleLevel; } set { timeScaleLevel = value; } }
        /// <summary>
        /// リプレイ中か
        /// </summary>
        public bool IsReplay { get { return isReplay; } set { isReplay = value; } }

		/// <summary>
		/// バトルタイプ設定
		/// </summary>
		/// <param name="battleType"></param>
		public void SetBattleType(BattleType battleType)
        {
            // Must be called before SendBattlePlayRequest, which dispatches on this value. An
            // unfinished tutorial overwrites it with Tutorial.
            currentBattleType = battleType;
        }

        /// <summary>
        /// 選択されたクエストIDとステージIDを設定
        /// </summary>
        /// <param name="questId"></param>
        /// <param name="stageId"></param>
        public void SetSelectedQuestAndStageId(int questId, int stageId)
        {
            selectedQuestId = questId;
            selectedStageId = stageId;
        }

        /// <summary>
        /// These setters store values without any check. SendBattlePlayRequest later replaces a
        /// zero fleet or formation ID with 1.
        /// </summary>
        public void SetSelectedFleetId(int fleetId)
        {
            selectedFleetId = fleetId;
        }

        public void SetSelectedFormationId(int formationId)
        {
            selectedFormationId = formationId;
        }

        public void SetSelectedRationIdArray(int[] rationIdArray)
        {
            selectedRationIdArray = rationIdArray;
        }

        public void SetSelectedFriendModel(FriendModel model)
        {
            selectedFriendModel = model;
        }

        /// <summary>
        /// Only the PvP flow uses this ID, in place of the quest and stage IDs. A zero is replaced
        /// with 1 before sending.
        /// </summary>
        public void SetSelectedEnemyId(int enemyId)
        {
            selectedEnemyId = enemyId;
        }

        /// <summary>
        /// バトル開始のリクエストを送る
        /// </summary>
        /// <param name="succeededEvent">リクエスト成功時イベント</param>
        /// <param name="errorEvent">リクエストエラー時イベント</param>
        public void SendBattlePlayRequest(Action succeededEvent, Action<NetworkException> errorEvent)
        {
            // The stored level 3 stays 3. A stored 5 or 0 becomes 1, and with no saved value the
            // default 1 is used.
            timeScaleLevel = PlayerPrefs.GetInt(PLAYERPREFS_KEY_BATTLE_TIMESCALE, 1);
            if (timeScaleLevel <= 0 || 3 < timeScaleLevel) { timeScaleLevel = 1; }

            // Clears anything left from a previous battle before the new data arrives.
            playerFixedShipDataList.Clear();
            enemyFixedShipDataList.Clear();
            animationScriptList.Clear();
            // 成功時にメニューをバトルフェーズへ移行させる
            succeededEvent += (() =>
            {
                // This handler is appended to the caller's callback, so it runs after the caller's
                // own handlers. Combining delegates creates a new delegate, so only the callback
                // for this call gains the handler. If the caller passed null, this becomes the
                // only handler.
                if (MenuManager.Instance != null) MenuManager.Instance.ToBattlePhase();
            });

            // Once the tutorial is finished, missing selections are defaulted and the request is
            // dispatched by type. Otherwise the tutorial battle path below runs.
            if (GameManager.IsTutorialEnd)
            {
                ChkParameter(ref selectedFleetId, 1, "バトル stage_play 艦隊IDが指定されていません");
                ChkParameter(ref selectedFormationId, 1, "バトル stage_play 陣形IDが指定されていません");
                // A null ration array is replaced with an empty one, so every request receives an
                // array.
                if (selectedRationIdArray == null)
                {
                    selectedRationIdArray = new int[0];
                    Debug.LogWarning("バトル stage_play 糧食ID配列が指定されていません");
                }

                // A placeholder friend with code "0" lets the requests read FriendCode without a
                // null check.
                if (selectedFriendModel == null)
                {
                    selectedFriendModel = new FriendModel("0");
                }

                // GvG, Tutorial and None fall into the default branch. It only logs a warning and
                // invokes neither callback, so the caller is never notified.
                switch (currentBattleType)
                {
                    case BattleType.Quest:
                        SendBattleQuestPlayRequest(succeededEvent, errorEvent);
                        break;
                    case BattleType.Tree:
                        SendBattleTreePlayRequest(succeededEvent, errorEvent);
                        break;
                    case BattleType.Daily:
                        SendBattleDailyPlayRequest(succeededEvent, errorEvent);
                        break;
                    case BattleType.PvP:
                        SendBattlePvPPlayRequest(succeededEvent, errorEvent);
                        break;
                    case BattleType.Competition:
                        SendBattleCompetitionPlayRequest(succeededEvent, errorEvent);
                        break;
                    default:
                        Debug.LogWarningFormat("指定したバトルタイプは存在しません: {0}", currentBattleType);
                        break;
                }
            }
            else
            {
                // The tutorial advances its progress and loads its battle data. The battle runs
                // with the seed from the response, the ResultData is discarded and no result
                // request is sent.
                currentBattleType = BattleType.Tutorial;
                TutorialModel.Instance.Next();
                TutorialModel.Instance.LoadApi<TutorialBattlePlay>(api =>
                {
                    var data = api.ResponseData;
                    PlayBattleLogic(data.Player, data.Enemy, data.Field, data.Master, string.Empty, data.RandomSeed);
                    // The result model is empty because no server result exists for the tutorial
                    // battle.
                    battleResult = new BattleResultModel();
                    succeededEvent();
                });
            }
        }

        /// <summary>
        /// IDの取得に失敗した場合に引数にデフォルト値を設定する
        /// </summary>
        /// <param name="id"></param>
        /// <param name="defaultId"></param>
        /// <param name="warningMessage"></param>
        private void ChkParameter(ref int id, int defaultId, string warningMessage)
        {
            // Only exactly 0 counts as missing, so negative IDs pass through unchanged. For
            // example, a quest ID of 0 becomes 1 with a warning, while 7 stays 7.
            if (0 == id)
            {
                id = defaultId;
                Debug.LogWarning(warningMessage);
            }
        }

        /// <summary>
        /// バトルロジック実行
        /// </summary>
        /// <param name="player"></param>
        /// <param name="enemy"></param>
        /// <param name="field"></param>
        /// <param name="master"></param>
        /// <returns></returns>
        private ResultData PlayBattleLogic(CommonBattle.PlayerData player, CommonBattle.EnemyData enemy, CommonBattle.FieldData field, CommonBattle.MasterData master, string debugString = "", int randomSeed = 0)
        {
            // All four inputs are stored before the processor is created. They can be read through
            // this model's properties while Execute runs and afterwards.
            battlePlayerData = player;
            battleEnemyData = enemy;
            battleFieldData = field;
            battleMasterData = master;

            logicProcessor = new BattleLogicProcessor();
            // The server flows pass no seed, so they run with 0. The tutorial passes the
            // RandomSeed from its response.
            logicProcessor.Execute(randomSeed);
            int isWin = logicProcessor.IsWon ? 1 : 0;
            // Copies the first five entries of IsQuotaArray as 1 or 0.
            int[] isQuotas = new int[5];
            for (int i = 0; i < 5; i++)
            {
                isQuotas[i] = logicProcessor.IsQuotaArray[i] ? 1 : 0;
            }
            // Takes the script of the final phase. Last throws InvalidOperationException if the
            // list is empty.
            var lastPhaseScript = logicProcessor.ScriptBaseList.Last();

            // For example, two enemy ships with MaxHp 100 and Hp 40, and MaxHp 80 and Hp 80, give
            // 60 + 0 = 60.
            int totalDamageToEnemy = lastPhaseScript.EnemyBattleShipList.Select(x => x.MaxHp - x.Hp).Sum();

            // Sorting and then Distinct turns slots [3, 1, 3] into [1, 3].
            return new ResultData(isWin, isQuotas, logicProcessor.DefeatedEnemySlotList.OrderBy(x => x).Distinct().ToArray(), totalDamageToEnemy);
        }

        /// <summary>
        /// バトル クエスト開始
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onError"></param>
        private void SendBattleQuestPlayRequest(Action onSuccess, Action<NetworkException> onError)
        {
            currentBattleType = BattleType.Quest;
            // When the config does not connect to a server, no request is sent and onSuccess runs
            // at once. The battle data, processor and result then stay as they were, which is
            // empty after ClearData.
            if (NetworkManager.Config.IsConnectServer)
            {
                // 本マップのワールドマップを開いたときの位置をステージに入る前に保存しておく
                WorldModel.Instance.SaveLastStage();

                // The defaults are written back into the fields, so the result request below sends
                // the same IDs as the play request.
                ChkParameter(ref selectedQuestId, 1, "バトル stage_play クエストIDが指定されていません");
                ChkParameter(ref selectedStageId, 1, "バトル stage_play ステージIDが指定されていません");
                var battlePlayReq = new BattleQuestPlay(selectedQuestId, selectedStageId, selectedFleetId, selectedFormationId, selectedRationIdArray, selectedFriendModel.FriendCode, BattleLogicMasterModel.Instance.IsDataLoadRequired?1:0);
                // The two requests are chained: the result request is built only inside the play
                // request's success handler. A failure in either step is cast to NetworkException
                // and passed to onError. onSuccess runs only after both succeed.
                battlePlayReq.OnRequestAsObservable().Subscribe(p =>
                {
                    var data = p.ResponseData;
                    var resultArg = PlayBattleLogic(data.Player, data.Enemy, data.Field, data.Master, p.Response.Message);
                    // Repeats the play request's IDs, rations and friend code, and adds the
                    // locally computed win flag, quota flags and defeated slots.
                    var result = new BattleQuestResult(selectedQuestId, selectedStageId, selectedFleetId, selectedFormationId, selectedRationIdArray, selectedFriendModel.FriendCode, resultArg.isWin, resultArg.isQuotas, resultArg.defeatEnemySlots);
                    result.OnRequestAsObservable().Subscribe(r =>
                    {
                        var resultData = r.ResponseData;
                        // The result model and the updated items are in place before onSuccess
                        // runs the caller's callback and the switch to the battle phase.
                        battleResult = new BattleResultModel(resultData.Result, resultData.Manual);
                        RegisterItems(resultData.UpdateItemList, resultData.UpdateShipList, resultData.UpdateCrewList, resultData.UpdatePartsList);
                        onSuccess.Invoke();
                    }, eex => { var ex = (NetworkException)eex; onError.Invoke(ex); });
                }, ex => { var exx = (NetworkException)ex; onError.Invoke(exx); });
            }
            else
            {
                onSuccess.Invoke();
            }
        }

        /// <summary>
        /// バトル 任務の樹開始
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onError"></param>
        private void SendBattleTreePlayRequest(Action onSuccess, Action<NetworkException> onError)
        {
            // Unlike the other flows, this one does not assign currentBattleType. It is reached
            // only through the dispatch, so the type is already Tree.
            if (NetworkManager.Config.IsConnectServer)
            {
                SingletonClass<TreeModel>.Instance.SaveLastStage();

                ChkParameter(ref selectedQuestId, 1, "バトル tree_play クエストIDが指定されていません");
                ChkParameter(ref selectedStageId, 1, "バトル tree_play ステージIDが指定されていません");
                var battlePlayReq = new BattleTreePlay(selectedQuestId, selectedStageId, selectedFleetId, selectedFormationId, selectedRationIdArray, selectedFriendModel.FriendCode, BattleLogicMasterModel.Instance.IsDataLoadRequired ? 1 : 0);
                battlePlayReq.OnRequestAsObservable().Subscribe(p =>
                {
                    var data = p.ResponseData;
                    var resultArg = PlayBattleLogic(data.Player, data.Enemy, data.Field, data.Master, p.Response.Message);
                    var result = new BattleTreeResult(selectedQuestId, selectedStageId, selectedFleetId, selectedFormationId, selectedRationIdArray, selectedFriendModel.FriendCode, resultArg.isWin, resultArg.isQuotas, resultArg.defeatEnemySlots);
                    result.OnRequestAsObservable().Subscribe(r =>
                    {
                        var resultData = r.ResponseData;
                        battleResult = new BattleResultModel(resultData.Result, resultData.Manual);
                        RegisterItems(resultData.UpdateItemList, resultData.UpdateShipList, resultData.UpdateCrewList, resultData.UpdatePartsList);
                        // The Tree flow also hands CompletedInfo to TreeModel before reporting
                        // success.
                        SingletonClass<TreeModel>.Instance.SetCompleteModel(resultData.CompletedInfo);
                        onSuccess();
                    }, eex => { var ex = (NetworkException)eex; onError.Invoke(ex); });
                }, ex => { var exx = (NetworkException)ex; onError.Invoke(exx); });
            }
            else
            {
                onSuccess.Invoke();
            }
        }
        /// <summary>
        /// バトル 海軍演習開始
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onError"></param>
        private void SendBattleDailyPlayRequest(Action onSuccess, Action<NetworkException> onError)
        {
            currentBattleType = BattleType.Daily;
            // When the config does not connect to a server, no request is sent and onSuccess runs
            // at once.
            if (NetworkManager.Config.IsConnectServer)
            {
                ChkParameter(ref selectedQuestId, 1, "バトル daily_play クエストIDが指定されていません");
                ChkParameter(ref selectedStageId, 1, "バトル daily_play ステージIDが指定されていません");
                var battlePlayReq = new BattleDailyPlay(selectedQuestId, selectedStageId, selectedFleetId, selectedFormationId, selectedRationIdArray, selectedFriendModel.FriendCode, BattleLogicMasterModel.Instance.IsDataLoadRequired ? 1 : 0);
                battlePlayReq.OnRequestAsObservable().Subscribe(p =>
                {
                    var data = p.ResponseData;
                    var resultArg = PlayBattleLogic(data.Player, data.Enemy, data.Field, data.Master, p.Response.Message);
                    // The Daily result request carries no quota flags.
                    var result = new BattleDailyResult(selectedQuestId, selectedStageId, selectedFleetId, selectedFormationId, selectedRationIdArray, selectedFriendModel.FriendCode, resultArg.isWin, resultArg.defeatEnemySlots);
                    result.OnRequestAsObservable().Subscribe(r =>
                    {
                        var resultData = r.ResponseData;
                        battleResult = new BattleResultModel(resultData.Result, resultData.Manual);
                        RegisterItems(resultData.UpdateItemList, resultData.UpdateShipList, resultData.UpdateCrewList, resultData.UpdatePartsList);
                        onSuccess.Invoke();
                    }, eex => { var ex = (NetworkException)eex; onError.Invoke(ex); });
                }, ex => { var exx = (NetworkException)ex; onError.Invoke(exx); });
            }
            else
            {
                onSuccess.Invoke();
            }
        }

        /// <summary>
        /// バトル 演習開始
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onError"></param>
        private void SendBattlePvPPlayRequest(Action onSuccess, Action<NetworkException> onError)
        {
            currentBattleType = BattleType.PvP;
            if (NetworkManager.Config.IsConnectServer)
            {
                ChkParameter(ref selectedEnemyId, 1, "バトル pvp_play 敵IDが指定されていません");
                // PvP sends the enemy ID instead of a quest, stage and friend code.
                var battlePlayReq = new BattlePvpPlay(selectedEnemyId, selectedFleetId, selectedFormationId, selectedRationIdArray, BattleLogicMasterModel.Instance.IsDataLoadRequired ? 1 : 0);
                battlePlayReq.OnRequestAsObservable().Subscribe(p =>
                {
                    var data = p.ResponseData;
                    var resultArg = PlayBattleLogic(data.Player, data.Enemy, data.Field, data.Master, p.Response.Message);
                    // The PvP result request carries no quota flags.
                    var result = new BattlePvpResult(selectedEnemyId, selectedFleetId, selectedFormationId, selectedRationIdArray, resultArg.isWin, resultArg.defeatEnemySlots);
                    result.OnRequestAsObservable().Subscribe(r =>
                    {
                        var resultData = r.ResponseData;
                        battleResult = new BattleResultModel(resultData.Result, resultData.Manual);
                        // PvP does not call RegisterItems. Only the bonus reward list is passed
                        // on, to the PvP model.
                        PvPModelManager.Instance.SetBonusRewardList(resultData.Result.BonusRewardList);
                        onSuccess.Invoke();
                    }, eex => { var ex = (NetworkException)eex; onError.Invoke(ex); });
                }, ex => { var exx = (NetworkException)ex; onError.Invoke(exx); });
            }
            else
            {
                onSuccess.Invoke();
            }
        }

        /// <summary>
        /// バトル 争奪戦開始
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onError"></param>
        private void SendBattleCompetitionPlayRequest(Action onSuccess, Action<NetworkException> onError)
        {
            currentBattleType = BattleType.Competition;
            if (NetworkManager.Config.IsConnectServer)
            {
                // Only the quest ID gets a default here. The stage ID is sent as stored, which may
                // be 0.
                ChkParameter(ref selectedQuestId, 1, "バトル competition クエストID（争奪イベントID）が指定されていません");
                var battlePlayReq = new BattleCompetitionPlay(selectedQuestId, selectedStageId, selectedFleetId, selectedFormationId, selectedRationIdArray, selectedFriendModel.FriendCode, BattleLogicMasterModel.Instance.IsDataLoadRequired ? 1 : 0);
                battlePlayReq.OnRequestAsObservable().Subscribe(p =>
                {
                    var data = p.ResponseData;
                    var result = PlayBattleLogic(data.Player, data.Enemy, data.Field, data.Master, p.Response.Message);
                    // Competition is the only flow that reports totalDamageToEnemy to the server.
                    var resultRequest = new BattleCompetitionResult(selectedQuestId, selectedStageId, selectedFleetId, selectedFormationId, selectedRationIdArray, selectedFriendModel.FriendCode, result.isWin, result.isQuotas, result.totalDamageToEnemy, result.defeatEnemySlots);
                    resultRequest.OnRequestAsObservable().Subscribe(r =>
                    {
                        var resultData = r.ResponseData;
                        // The result model receives the locally computed damage, not a value from
                        // the server response.
                        battleResult = new BattleResultModel(resultData.Result, result.totalDamageToEnemy, resultData.Manual);
                        RegisterItems(resultData.UpdateItemList, resultData.UpdateShipList, resultData.UpdateCrewList, resultData.UpdatePartsList);
                        onSuccess.Invoke();
                    }, eex => { var ex = (NetworkException)eex; onError.Invoke(ex); });
                }, ex => { var exx = (NetworkException)ex; onError.Invoke(exx); });
            }
            else
            {
                onSuccess.Invoke();
            }
        }

        /// <summary>
        /// 所持アイテムに関しての処理が、バトルの度必要なものをここで行う
        /// </summary>
        /// <param name="updatedItemArray"></param>
        /// <param name="shipDataArray"></param>
        private void RegisterItems(VELBEVEX.Network.Common.ItemData[] updatedItemArray, VELBEVEX.Network.Common.ShipData[] shipDataArray, VELBEVEX.Network.Common.CrewData[] crewDataArray, VELBEVEX.Network.Common.PartsData[] partsDataArray)
        {
            // Each array is checked on its own, so a null array means there is nothing of that
            // kind to update. The updates run in order: items, ships, crew, then parts.
            if (updatedItemArray != null)
            {

                foreach (var item in updatedItemArray)
                {
                    ItemManager.Instance.SetData(item); 
                }
            }
            if (shipDataArray != null) {
                foreach (var ship in shipDataArray)
                {
                    GameModel.Instance.AddShip(ship);
                }
            }

            if (crewDataArray != null)
            {
                foreach (var crew in crewDataArray)
                {
                    GameModel.Instance.AddCrew(crew);
                }
            }
            
            if (partsDataArray != null)
            {
                foreach (var parts in partsDataArray)
                {
                    GameModel.Instance.AddParts(parts);
                }
            }
        }

        /// <summary>
        /// バトルタイプごとに適切なシーンに移動する
        /// </summary>
        public void MoveToAppropriateScene()
        {
            // The switch reads currentBattleType before ClearData below resets it to None.
            switch (currentBattleType)
            {
                case BattleType.Quest:
                    // Quest and GvG both load through WorldModel and fade into the scene name it
                    // returns.
                    WorldModel.Instance.LoadStart(sceneName =>
                    {
                        TransitionManager.FadeIn(() => { MenuManager.Load(sceneName); }, TransitionType.Battle);
                    }, true);
                    break;
                case BattleType.Tree:
                    TreeModel.Instance.LoadData(sceneName =>
                    {
                        TransitionManager.FadeIn(() => { MenuManager.Load(sceneName); }, TransitionType.Battle);
                    });
                    break;
                case BattleType.PvP:
                    // PvP and Competition go to fixed scenes and need no data load first.
                    TransitionManager.FadeIn(() =>
                    {
                        MenuManager.Load("PvPTop");
                    }, TransitionType.Battle);
                    break;
                case BattleType.Daily:
                    DailyModelManager.Instance.LoadStart(sceneName =>
                    {
                        TransitionManager.FadeIn(() => { MenuManager.Load(sceneName); }, TransitionType.Battle);
                    }, true);
                    break;
                case BattleType.GvG:
                    WorldModel.Instance.LoadStart(sceneName =>
                    {
                        TransitionManager.FadeIn(() => { MenuManager.Load(sceneName); }, TransitionType.Battle);
                    }, true);
                    break;
                case BattleType.Competition:
                    TransitionManager.FadeIn(() =>
                    {
                        MenuManager.Load("CompetitionTop");
                    }, TransitionType.Battle);
                    break;
                case BattleType.Tutorial:
                    // The tutorial scene depends on tutorial progress, and it uses a plain fade
                    // rather than the battle transition. Progress values other than the three
                    // listed load no scene after the fade.
                    TransitionManager.FadeIn(() =>
                    {
                        switch (TutorialModel.Instance.CurrentProgressType)
                        {
                            case ProgressType.BattlePlay1:
                                MenuManager.Load("SallyConfirm");
                                break;
                            case ProgressType.BattlePlay2:
                            case ProgressType.BattlePlay3:
                                MenuManager.Load("Home");
                                break;
                        }
                    }, TransitionType.Fade);
                    break;
                default:
                    // Even in this case, ClearData still runs after the switch.
                    Debug.LogError("■バトルに入る前に、BattleModel.Instance.SetBattleTypeが適切に行われていない可能性があります。");
                    break;
            }
            // ClearData runs right after the switch and does not wait for the load callbacks.
            // Those callbacks use only the scene name or the tutorial progress, not this model's
            // fields.
            ClearData();
        }

        /// <summary>
        /// バトルに渡す初期値を設定
        /// </summary>
        /// <param name="playerFormationId"></param>
        /// <param name="enemyFormationId"></param>
        /// <param name="engageType"></param>
        public void SetInitialData(int playerFormationId, int enemyFormationId, BattleApproachType engageType)
        {
            // These values stay in place for the battle display until ClearData sets them back to
            // 0.
            this.playerFormationId = playerFormationId;
            this.enemyFormationId = enemyFormationId;
            this.engageType = engageType;
        }

        /// <summary>
        /// バトルに渡すバトル参加艦リストを設定
        /// </summary>
        /// <param name="playerShipList"></param>
        /// <param name="enemyShipList"></param>
        public void SetPlayerAndEnemyFixedShipList(List<BattleLogicShipData> playerShipList, List<BattleLogicShipData> enemyShipList)
        {
            // Each entry is stored as a new BattleLogicShipData built from the given one, not as
            // the caller's instance.
            playerFixedShipDataList.Clear();
            foreach (BattleLogicShipData data in playerShipList)
            {
                playerFixedShipDataList.Add(new BattleLogicShipData(data));
            }

            enemyFixedShipDataList.Clear();
            foreach (BattleLogicShipData data in enemyShipList)
            {
                enemyFixedShipDataList.Add(new BattleLogicShipData(data));
            }
        }

        /// <summary>
        /// バトルアニメーション用のスクリプトを登録する
        /// </summary>
        /// <param name="animationScriptList"></param>
        public void SetAnimationScriptList(List<BattleAnimationScript> animationScriptList)
        {
            // Refills the existing list, so AnimationScriptList keeps returning the same object.
            this.animationScriptList.Clear();
            this.animationScriptList.AddRange(animationScriptList);
        }

        /// <summary>
        /// バトルロジック周りのデータをクリアする
        /// </summary>
        public void ClearData()
        {
            // DateTime.Now.Millisecond gives only 0 to 999, so the seed is one of 1,000 values.
            Random.InitState(DateTime.Now.Millisecond); // ユニットがランダムに出撃するように、呼び出されたタイミングでRandomを初期化

            // The quest, stage, enemy, fleet and formation IDs, the ration array and the master
            // data are not reset here. A later battle reuses them unless they are set again.
            currentBattleType = BattleType.None;
            selectedFriendModel = null;
            playerFormationId = 0;
            enemyFormationId = 0;
            // Sets the enum's zero value, which need not equal the Parallel1 the field starts
            // with.
            engageType = 0;
            battlePlayerData = null;
            battleEnemyData = null;
            battleFieldData = null;
            battleResult = null;
            logicProcessor = null;
            playerFixedShipDataList.Clear();
            enemyFixedShipDataList.Clear();
            animationScriptList.Clear();
            // Saves the current speed level so the next SendBattlePlayRequest restores it.
            PlayerPrefs.SetInt(PLAYERPREFS_KEY_BATTLE_TIMESCALE, timeScaleLevel);

            // Ends replay mode, since IsReplay is reset only here.
            isReplay = false;
        }

        /// <summary>
        /// リザルト表示デバッグ用
        /// </summary>
        /// <param name="isWon"></param>
        /// <param name="isMvpPlayer"></param>
        /// <param name="mvpIndex"></param>
        public void SetDataAsDebug(bool isWon, bool isMvpPlayer, int mvpIndex)
        {
            // Sets up a result screen without running a battle. The processor is never executed,
            // so its outcome comes only from SetResultAsDebug, and the result model is empty.
            selectedEnemyId = 1;
            logicProcessor = new BattleLogicProcessor();
            logicProcessor.SetResultAsDebug(isWon, isMvpPlayer, mvpIndex);
            battleResult = new BattleResultModel();
        }
	}
}
