/*
 * Starts a battle scene once the GameManager reports it is initialized. It sets up the
 * environment, then builds an ordered list of animation scripts: entry, then per-turn phases, then
 * escape, then result. It stores that list in the BattleModel singleton, starts the music, loads
 * ship prefabs and hands off to the BattleScriptExecutor component. The normal path copies phase
 * scripts already produced by the model's LogicProcessor. The debug path waits for the
 * BattleDebugManager's start callback and replays spreadsheet mock rows, applying damage and
 * healing itself. The player and enemy ship lists are shared state that the active path fills and
 * then passes to the escape and result scripts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Network;
using Marine.Bgm;
using UnityEngine;

namespace Marine.Battle
{
    using BattleAnimationScript = Script.BattleAnimationScript;
    using BattlePhaseScript = Script.BattlePhaseScript;
    using BattleEntryPhaseScript = Script.BattleEntryPhaseScript;
    using BattleResultPhaseScript = Script.BattleResultPhaseScript;
    using EscapePhaseScript = Script.EscapePhaseScript;
    using EnvironmentManager = Environment.EnvironmentManager;
    using WeatherKind = Weather.WeatherKind;
    using BattleLogicMasterModel = Logic.BattleLogicMasterModel;
    using BattleLogicShipData = Logic.BattleLogicShipData;
    using BattleAirplane = Logic.BattleAirplane;
    using Marine.Environment.Field;
    using ShipModelLoader = Marine.Ship.ShipModelLoader;

    public class BattleManager : MonoBehaviour
    {
        [SerializeField]
        [Header("デバッグ用")]
        private BattleDebugParameter debugParameter;

        /// <summary>
        /// On the normal path these are replaced by the last phase script's lists. On the mock path
        /// they are filled with Add, one entry per ship row, in sheet order, and that order is what
        /// 0-based actor and target ids index into.
        /// </summary>
        private List<BattleLogicShipData> playerBattleShipList = new List<BattleLogicShipData>();
        private List<BattleLogicShipData> enemyBattleShipList = new List<BattleLogicShipData>();

        /// <summary>
        /// A value of -1 means no override. The BattleDebugManager callbacks set these, and
        /// InitScriptsFromOldMockData reads them when it builds the entry and escape scripts.
        /// </summary>
        private int debugPlayerFormationId = -1;
        private int debugEnemyFormationId = -1;
        private int debugApproachType = -1;

        /// <summary>
        /// Play order is list order. Each build path creates a fresh list, and the normal path and
        /// BattleStartFromOldMockData both register it with the model before playback.
        /// </summary>
        private List<BattleAnimationScript> animationScriptList;

        private void Start()
        {
            // Setup waits for the GameManager's InitializedEvent instead of running in Start. The
            // handler is never removed in this class, so every raise of the event runs
            // OnInitialized again.
            SingletonMonoBehaviour<GameManager>.Instance.InitializedEvent += OnInitialized;
        }

        private void OnInitialized()
        {
            BackButtonManager.ResetEvent();

            // With BattleType.None nothing is set up and no battle starts.
            if (SingletonClass<BattleModel>.Instance.CurrentBattleType != BattleModel.BattleType.None)
            {
                // Debug mode only prepares the debug UI here; the battle itself starts later from
                // the BattleDebugManager's startBattle callback.
                if (SingletonClass<BattleModel>.Instance.IsDebugMode)
                {
                    StartBattleAsDebugMode();
                }
                else
                {
                    var timeType = 1;
                    var weatherType = 1;
                    var fieldType = 1;

                    timeType = SingletonClass<BattleModel>.Instance.BattleFieldData.TimeType;
                    weatherType = SingletonClass<BattleModel>.Instance.BattleFieldData.WeatherType;
                    fieldType = SingletonClass<BattleModel>.Instance.BattleFieldData.FieldId;

                    // The raw ints from BattleFieldData are cast straight to the enum types with
                    // no range check, so any id passes through as an enum value.
                    SingletonMonoBehaviour<EnvironmentManager>.Instance.Setup((Marine.Skybox.SkyboxTime)timeType, (WeatherKind)weatherType, (FieldType)fieldType);

                    BattleStart();
                }
            }
        }

        private void BattleStart()
        {
            // A count of zero means no script list is stored yet. A non-empty list in the model is
            // replayed as it stands without rebuilding, so its entry, phase and result data are
            // whatever was stored when it was built.
            if (SingletonClass<BattleModel>.Instance.AnimationScriptList.Count == 0)
            {
                animationScriptList = new List<BattleAnimationScript>();

                CreateEntryEncountScript();

                var phaseScriptList = SingletonClass<BattleModel>.Instance.LogicProcessor.ScriptBaseList;

                CreateBattlePhaseScript(phaseScriptList);

                // The final phase script's ship lists describe the end-of-battle state used by the
                // escape and result scripts. Last() throws InvalidOperationException if
                // ScriptBaseList is empty.
                playerBattleShipList = phaseScriptList.Last().PlayerBattleShipList;
                enemyBattleShipList = phaseScriptList.Last().EnemyBattleShipList;
                // The result script must be added after the phase scripts and after the two ship
                // lists are taken from the last phase, because the list is played in order and the
                // result reads those lists.
                CreateResultScript(SingletonClass<BattleModel>.Instance.LogicProcessor.IsQuotaArray, SingletonClass<BattleModel>.Instance.LogicProcessor.MvpShipIndex);

                SingletonClass<BattleModel>.Instance.SetAnimationScriptList(animationScriptList);
            }

            ExecuteBattleAnimationScript();
        }

        private void CreateEntryEncountScript()
        {
            var playerData = SingletonClass<BattleModel>.Instance.BattlePlayerData;
            var enemyData = SingletonClass<BattleModel>.Instance.BattleEnemyData;
            var fieldData = SingletonClass<BattleModel>.Instance.BattleFieldData;

            // The player fleet name is a fixed literal and the encounter id is fixed at 1 on this
            // path. The mock path reads both from the stage row.
            var playerFleetName = "連合艦隊";
            var playerFormationId = playerData.FormationId;
            var enemyFleetName = enemyData.FleetName;
            var enemyFormationId = enemyData.FormationId;
            var encountType = (BattleEntryType)fieldData.EntryType;
            var encountId = 1;
            var approachType = (BattleApproachType)fieldData.EngageType.EngageTypeId;
            var airSuperiorityType = (BattleAirSuperiorityType)fieldData.AirSuperiorityType.AirSuperiorityTypeId;
            var flagshipSkillId = playerData.FlagshipSkillId;
            var friendSkillId = playerData.FriendSkillId;
            var isSkip = playerData.IsSkip;

            // SetInitialData receives the formations and approach before the entry script is
            // created. The entry script here takes the model's fixed ship lists rather than this
            // class's battle ship lists.
            SingletonClass<BattleModel>.Instance.SetInitialData(playerFormationId, enemyFormationId, approachType);
            animationScriptList.Add(new BattleEntryPhaseScript(1, SingletonClass<BattleModel>.Instance.PlayerFixedShipDataList, SingletonClass<BattleModel>.Instance.EnemyFixedShipDataList, playerFleetName, playerFormationId, enemyFleetName, enemyFormationId, encountType, encountId, approachType, airSuperiorityType, flagshipSkillId, friendSkillId, isSkip));
        }

        private void CreateBattlePhaseScript(List<BattlePhaseScript> scriptList)
        {
            // Phase scripts from the logic processor are appended unchanged and in their original
            // order, between the entry script and the escape and result scripts.
            foreach (var phaseScript in scriptList)
            {
                animationScriptList.Add(phaseScript);
            }
        }

        private void CreateResultScript(bool[] isQuotas, int mvpIndex)
        {
            // On this path the escape script gets fixed Normal entry and Parallel1 approach
            // values. The mock path passes the stage's entry type and its possibly overridden
            // approach instead.
            animationScriptList.Add(new EscapePhaseScript(99, playerBattleShipList, enemyBattleShipList, BattleEntryType.Normal, BattleApproachType.Parallel1, 1));

            var rewardModel = SingletonClass<BattleModel>.Instance.BattleResult;
            // ドロップ判定
            var fixShipRewardList = new List<BattleResultRewardModel>();
            // Rewards are split by RewardType: 1 goes to the fix-ship list, 2 to the item list and
            // 3 to the aiden list. A reward with any other RewardType lands in none of the three
            // lists and is not shown.
            foreach (var reward in rewardModel.RewardList.Where(x => x.RewardType == 1))
            {
                fixShipRewardList.Add(reward);
            }
            var itemRewardList = new List<BattleResultRewardModel>();
            foreach (var reward in rewardModel.RewardList.Where(x => x.RewardType == 2))
            {
                itemRewardList.Add(reward);
            }
            var aidenShipList = new List<BattleResultRewardModel>();
            foreach (var reward in rewardModel.RewardList.Where(x => x.RewardType == 3))
            {
                aidenShipList.Add(reward);
            }

            var isQuotaList = new List<bool>();
            // The array is copied into a List because the result script takes a list. AddRange
            // throws ArgumentNullException if the logic processor's array is null.
            isQuotaList.AddRange(isQuotas);
            animationScriptList.Add(new BattleResultPhaseScript(100, playerBattleShipList, enemyBattleShipList, isQuotaList, mvpIndex, fixShipRewardList, itemRewardList, aidenShipList));
        }

        private void BattleStartFromOldMockData()
        {
            // Each mock ship row becomes a BattleLogicShipData on the player or enemy side. Each
            // player carrier is also given two fighters, one Airborne and one Standby; enemy
            // carriers get none.
            foreach (var shipData in debugParameter.BattleExcelMockData.ShipListExcelData.param)
            {
                var curShipData = new BattleLogicShipData(shipData);
                if (shipData.IsPlayer)
                {
                    playerBattleShipList.Add(curShipData);

                    if (curShipData.IsAirCarrier())
                    {
                        curShipData.AirplaneList.Add(new BattleAirplane((int)BattleAirplaneType.Fighter, (int)BattleAirplaneState.Airborne));
                        curShipData.AirplaneList.Add(new BattleAirplane((int)BattleAirplaneType.Fighter, (int)BattleAirplaneState.Standby));
                    }
                }
                else
                {
                    enemyBattleShipList.Add(curShipData);
                }
            }

            // This has to run before ExecuteBattleAnimationScript, because the asset loader reads
            // the model's fixed ship lists to know which prefabs to load.
            SingletonClass<BattleModel>.Instance.SetPlayerAndEnemyFixedShipList(playerBattleShipList, enemyBattleShipList);

            InitScriptsFromOldMockData();
            SingletonClass<BattleModel>.Instance.SetAnimationScriptList(animationScriptList);
            ExecuteBattleAnimationScript();
        }

        private void InitScriptsFromOldMockData()
        {
            animationScriptList = new List<BattleAnimationScript>();

            // EntryEncountScript
            var stageData = debugParameter.BattleExcelMockData.StageExcelData.param[0];
            var playerFleetName = stageData.PlayerFleetName;
            var playerFormationId = stageData.PlayerFormationId;
            var enemyFleetName = stageData.EnemyFleetName;
            var enemyFormationId = stageData.EnemyFormationId;
            var encountType = (BattleEntryType)stageData.EntryType;
            var encountId = stageData.EntryId;
            var approachType = (BattleApproachType)stageData.EngageType;
            var airSuperiorityType = (BattleAirSuperiorityType)stageData.AirSuperiorityType;
            var flagshipSkillId = stageData.FlagshipSkillId;
            var friendSkillId = stageData.FriendSkillId;
            var isSkip = stageData.IsSkip;

            // Overrides chosen in the debug UI replace the sheet's formations and approach. They
            // apply to both SetInitialData and the entry script, and the approach override also
            // reaches the escape script.
            if (debugPlayerFormationId != -1)
            {
                playerFormationId = debugPlayerFormationId;
            }
            if (debugEnemyFormationId != -1)
            {
                enemyFormationId = debugEnemyFormationId;
            }
            if (debugApproachType != -1)
            {
                approachType = (BattleApproachType)debugApproachType;
            }

            SingletonClass<BattleModel>.Instance.SetInitialData(playerFormationId, enemyFormationId, approachType);
            animationScriptList.Add(new BattleEntryPhaseScript(1, playerBattleShipList, enemyBattleShipList, playerFleetName, playerFormationId, enemyFleetName, enemyFormationId, encountType, encountId, approachType, airSuperiorityType, flagshipSkillId, friendSkillId, isSkip));

            CreateBattlePhaseScriptListFromOldMockData();

            // EscapeScript
            animationScriptList.Add(new EscapePhaseScript(99, playerBattleShipList, enemyBattleShipList, encountType, approachType, 1));

            // BattleResultPhaseScript
            var resultData = debugParameter.BattleExcelMockData.ResultExcelData.param[0];

            var isQuotas = new List<bool>();
            isQuotas.AddRange(resultData.IsQuotas);
            var mvpIndex = resultData.MvpShipIndex;
            var fixShipRewardList = new List<BattleResultRewardModel>();
            foreach (var reward in debugParameter.BattleExcelMockData.RewardListExcelData.param.Where(x => x.RewardType == 1))
            {
                // Fix-ship and item rewards are both built with ItemType.GearShip; only the aiden
                // list uses ItemType.Aiden.
                fixShipRewardList.Add(new BattleResultRewardModel(ItemType.GearShip, reward.RewardId, reward.ItemName, reward.RewardCount));
            }
            var itemRewardList = new List<BattleResultRewardModel>();
            foreach (var reward in debugParameter.BattleExcelMockData.RewardListExcelData.param.Where(x => x.RewardType == 2))
            {
                itemRewardList.Add(new BattleResultRewardModel(ItemType.GearShip, reward.RewardId, reward.ItemName, reward.RewardCount));
            }
            var aidenShipList = new List<BattleResultRewardModel>();
            foreach (var reward in debugParameter.BattleExcelMockData.RewardListExcelData.param.Where(x => x.RewardType == 3))
            {
                aidenShipList.Add(new BattleResultRewardModel(ItemType.Aiden, reward.RewardId, reward.ItemName, reward.RewardCount));
            }

            animationScriptList.Add(new BattleResultPhaseScript(100, playerBattleShipList, enemyBattleShipList, isQuotas, mvpIndex, fixShipRewardList, itemRewardList, aidenShipList));
        }

        /// <summary>
        /// Replays the turn rows in order while changing ship HP, so each row sees the damage and
        /// healing of the rows before it. For example, rows with turns 1, 1, 2 produce a turn-1
        /// marker, two actions, a turn-2 marker and one action.
        /// </summary>
        private void CreateBattlePhaseScriptListFromOldMockData()
        {
            // BattlePhaseScriptList
            var currentTurn = -1;
            foreach (var scriptData in debugParameter.BattleExcelMockData.ScriptTurnListExcelData.param)
            {
                // ターンが切り替わるたびに戦闘開始時の処理を挟む
                if (currentTurn != scriptData.Turn)
                {
                    // Because currentTurn starts at -1, the first row always gets a marker unless
                    // its Turn is -1. After that a marker is inserted only when Turn differs from
                    // the previous row, so rows with equal turns must be adjacent to share one
                    // marker.
                    var phaseScript = new BattlePhaseScript(0, scriptData.Turn, playerBattleShipList, enemyBattleShipList);
                    phaseScript.SetSwitchParameters();
                    animationScriptList.Add(phaseScript);

                    currentTurn = scriptData.Turn;
                }

                // Sheet ids are 1-based. An ActorId of 0 gives -1, which leaves actor null, and a
                // null actor is treated as able to act.
                var actorId = scriptData.ActorId - 1;
                var targetId = scriptData.TargetId - 1;
                var actionType = (BattleSDActionType)scriptData.ActionType;
                // Attack and AttackCounter rows target the opposing side. Every other action
                // targets the acting side's own list.
                var isAttackCommand = (actionType == BattleSDActionType.Attack || actionType == BattleSDActionType.AttackCounter);

                if (scriptData.IsPlayer)
                {
                    BattleLogicShipData actor = null;
                    if (actorId >= 0)
                    {
                        actor = playerBattleShipList[actorId];
                    }
                    // A row whose actor has already sunk is dropped entirely: no HP change and no
                    // script.
                    if (actor == null || actor.IsAlive())
                    {
                        var target = isAttackCommand ? enemyBattleShipList[targetId] : playerBattleShipList[targetId];
                        // ターゲットが沈んでいる場合は代わりのターゲットを選択する
                        if (!target.IsAlive())
                        {
                            if (isAttackCommand)
                            {
                                // A sunk target is swapped for the lowest-index living ship on the
                                // same side. For example, if enemies 0 and 1 are sunk and 2 is
                                // alive, targetId becomes 2.
                                for (int i = 0; i < enemyBattleShipList.Count; i++)
                                {
                                    var c = enemyBattleShipList[i];
                                    if (c.IsAlive())
                                    {
                                        targetId = i;
                                        target = c;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < playerBattleShipList.Count; i++)
                                {
                                    var c = playerBattleShipList[i];
                                    if (c.IsAlive())
                                    {
                                        targetId = i;
                                        target = c;
                                        break;
                                    }
                                }
                            }
                        }

                        // If no living ship remains on the target side, target is still the sunk
                        // ship and the row is dropped.
                        if (target.IsAlive())
                        {
                            if (isAttackCommand)
                            {
                                // A miss still calls GetDamage with 0 and still emits an action
                                // script, so the miss is animated.
                                var damage = 0;
                                if (!scriptData.IsMiss)
                                {
                                    damage = scriptData.Damage;
                                }
                                target.GetDamage(damage);
                            }
                            else if (actionType == BattleSDActionType.Heal)
                            {
                                // HP changes only for Heal rows among the non-attack actions. Any
                                // other action type changes nothing but still emits a script.
                                target.Heal(scriptData.Heal);
                            }
                            animationScriptList.Add(BattlePhaseScript.CreateBattlePhaseScriptFromExcel(playerBattleShipList, enemyBattleShipList, scriptData));
                        }
                    }
                }
                else
                {
                    // Enemy rows mirror the player branch with the sides swapped: attacks hit the
                    // player list, other actions use the enemy list.
                    BattleLogicShipData actor = null;
                    if (actorId >= 0)
                    {
                        actor = enemyBattleShipList[actorId];
                    }
                    if (actor == null || actor.IsAlive())
                    {
                        var target = isAttackCommand ? playerBattleShipList[targetId] : enemyBattleShipList[targetId];
                        if (!target.IsAlive())
                        {
                            if (isAttackCommand)
                            {
                                for (int i = 0; i < playerBattleShipList.Count; i++)
                                {
                                    var c = playerBattleShipList[i];
                                    if (c.IsAlive())
                                    {
                                        targetId = i;
                                        target = c;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < enemyBattleShipList.Count; i++)
                                {
                                    var c = enemyBattleShipList[i];
                                    if (c.IsAlive())
                                    {
                                        targetId = i;
                                        target = c;
                                        break;
                                    }
                                }
                            }
                        }

                        if (target.IsAlive())
                        {
                            if (isAttackCommand)
                            {
                                var damage = 0;
                                if (!scriptData.IsMiss)
                                {
                                    damage = scriptData.Damage;
                                }
                                target.GetDamage(damage);
                            }
                            else if (actionType == BattleSDActionType.Heal)
                            {
                                target.Heal(scriptData.Heal);
                            }
                            animationScriptList.Add(BattlePhaseScript.CreateBattlePhaseScriptFromExcel(playerBattleShipList, enemyBattleShipList, scriptData));
                        }
                    }
                }
            }
        }

        private void ExecuteBattleAnimationScript()
        {
            // BattleFieldData may be null here. A null value, like a non-boss field, plays the
            // regular battle music.
            if (SingletonClass<BattleModel>.Instance.BattleFieldData != null && SingletonClass<BattleModel>.Instance.BattleFieldData.IsBoss)
            {
                SingletonClass<BgmManager>.Instance.PlayBgm(BgmManager.BgmType.M11BossBattle);
            }
            else
            {
                SingletonClass<BgmManager>.Instance.PlayBgm(BgmManager.BgmType.M10Battle);
            }

            // The stopwatch times only the asset bundle load; it is stopped inside the completion
            // callback.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            var loader = gameObject.GetComponent<BattleAssetBundleLoader>();

            // BattleScriptExecutor is initialized only in the load callback, so script playback
            // begins after the prefabs are ready. Both components are fetched from this
            // GameObject, and a missing one makes GetComponent return null and the call throw.
            loader.LoadPrefabsFromAssetBundle(SingletonClass<BattleModel>.Instance.PlayerFixedShipDataList, SingletonClass<BattleModel>.Instance.EnemyFixedShipDataList, () =>
            {
                sw.Stop();
                VELBEVEX.LHDebug.Log(string.Format("3DモデルをAssetBundleから読み込み。{0}ms.", sw.ElapsedMilliseconds));
                var bse = gameObject.GetComponent<BattleScriptExecutor>();
                bse.Initialize();
            });
        }

        private void StartBattleAsDebugMode()
        {
            // Time and weather come from the first stage row, while the field is fixed to Strait.
            var stageData = debugParameter.BattleExcelMockData.StageExcelData.param[0];

            SingletonMonoBehaviour<EnvironmentManager>.Instance.Setup((Marine.Skybox.SkyboxTime)stageData.TimeType, (WeatherKind)stageData.WeatherType, FieldType.Strait);

            // The debug canvas and its raycaster are enabled so the debug panel is drawn and
            // receives clicks.
            var canvas = SingletonMonoBehaviour<BattleDebugManager>.Instance.GetComponent<Canvas>();
            canvas.enabled = true;
            var raycaster = SingletonMonoBehaviour<BattleDebugManager>.Instance.GetComponent<UnityEngine.UI.GraphicRaycaster>();
            raycaster.enabled = true;

            UIManager.ForceApply(true);

            // The battle starts only when BattleDebugManager invokes this callback. Master data is
            // loaded from the mock before the ship data and scripts are built from the same mock.
            SingletonMonoBehaviour<BattleDebugManager>.Instance.startBattle = () =>
            {
                UIManager.ForceApply(false);

                SingletonClass<BattleLogicMasterModel>.Instance.SetMasterDataFromMock(debugParameter.BattleExcelMockData);

                BattleStartFromOldMockData();
            };
            // These callbacks only store overrides. They take effect only if invoked before
            // startBattle, because the overrides are read while the scripts are built.
            SingletonMonoBehaviour<BattleDebugManager>.Instance.changePlayerFormationId = (int id) =>
            {
                debugPlayerFormationId = id;
            };

            SingletonMonoBehaviour<BattleDebugManager>.Instance.changeEnemyFormationId = (int id) =>
            {
                debugEnemyFormationId = id;
            };

            SingletonMonoBehaviour<BattleDebugManager>.Instance.changeApproachType = (int id) =>
            {
                debugApproachType = id;
            };
        }

        private void OnDestroy()
        {
            // Releases ShipModelLoader when this manager is destroyed, whichever path ran.
            ShipModelLoader.Release();
        }
    }
}
