/*
 * Drives the battle presentation by walking BattleModel's AnimationScriptList with currentIndex,
 * playing one script per step. Initialize loads the cut-scene scene and then the UI scene,
 * preloads icons and voices, builds the ship models, plays the first script and gives callbacks to
 * the camera controller, whose entry and encounter completions continue the chain. Each phase
 * handler schedules its own follow-up: battle handlers build DOTween sequences and call PlayScript
 * again from a UniRx timer or a sequence callback. A cut-scene attack leaves currentIndex in place
 * until OnCutSceneFinished replays that script and advances it. The isPaused flag, set through
 * ActivateSDShipsMoving, gates per-frame fleet movement and ship particles, and the skip flags
 * stop later callbacks from starting a step twice.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using Unity.Linq;
using DG.Tweening;
using Marine.Environment;
using Marine.Battle.Logic;
using Marine.Battle.Model;
using Marine.Battle.Script;
using Object = UnityEngine.Object;
using Marine.Bgm;
using static VELBEVEX.Network.CommonBattle;
using VELBEVEX.AssetBundle;
using DG.Tweening.Core;
using VELBEVEX;
using Marine.Battle.CameraWork;
using Marine.Battle.Result;

namespace Marine.Battle
{
    /// <summary>
    /// バトルシーンのスクリプト実行クラス
    /// </summary>
    public class BattleScriptExecutor : MonoBehaviour
    {
        #region フィールド

        /// <summary>
        /// スクリプトリストのインデックス
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// バトルシーンが停止されているか。
        /// </summary>
        private bool isPaused = false;
        /// <summary>
        /// エントリーフェーズがスキップされたか
        /// </summary>
        private bool isEntrySkipped = false;
        /// <summary>
        /// エンカウントフェーズがスキップされたか
        /// </summary>
        private bool isEncountSkipped = false;
        /// <summary>
        /// バトルフェーズがスキップされたか
        /// </summary>
        private bool isBattleSkipped = false;

        /// <summary>
        /// Worldカメラ
        /// </summary>
        [SerializeField]
        private Camera worldCamera;

        /// <summary>
        /// メインカメラのTransform
        /// </summary>
        [SerializeField]
        private Transform mainCameraTr;

        /// <summary>
        /// 自艦隊Transform
        /// </summary>
        [SerializeField, Header("自艦隊Transform")]
        private Transform playerShipsTr;
        /// <summary>
        /// 自艦隊の艦艇のTransform
        /// </summary>
        [SerializeField, Header("自艦隊の艦艇のTransform")]
        private List<Transform> playerShipTrList;

        /// <summary>
        /// 自艦隊の大きさをはかるためのNullオブジェクト
        /// </summary>
        [SerializeField, Header("自艦隊の大きさをはかるためのNullオブジェクト")]
        private Transform playerShipsFrontTr;
        /// <summary>
        /// The rear, right and left markers complete the set with playerShipsFrontTr.
        /// SetShipsLocalPositionAsAppropriate places them at the fleet's minimum z, maximum x and
        /// minimum x after the ships are recentred, so their local positions give the formation's
        /// extent around the fleet root.
        /// </summary>
        [SerializeField]
        private Transform playerShipsRearTr;
        [SerializeField]
        private Transform playerShipsRightTr;
        [SerializeField]
        private Transform playerShipsLeftTr;
        /// <summary>
        /// World units per second that the player fleet moves along its forward axis each frame
        /// while not paused. PlayEntryPhase replaces the 0.4 starting value with
        /// battleParameter.PlayerShipsSpeed, and turn 1 of PlayBattlePhaseSwitch replaces it with
        /// the approach-specific speed.
        /// </summary>
        private float playerShipsSpeed = 0.4f;

        /// <summary>
        /// 敵艦隊Transform
        /// </summary>
        [SerializeField, Header("敵艦隊Transform")]
        private Transform enemyShipsTr;
        /// <summary>
        /// 敵艦隊の艦艇のTransform
        /// </summary>
        [SerializeField, Header("敵艦隊の艦艇のTransform")]
        private List<Transform> enemyShipTrList;

        /// <summary>
        /// 敵艦隊の大きさをはかるためのNullオブジェクト
        /// </summary>
        [SerializeField, Header("敵艦隊の大きさをはかるためのNullオブジェクト")]
        private Transform enemyShipsFrontTr;
        /// <summary>
        /// The enemy counterparts of the player extent markers, placed the same way from the
        /// recentred enemy ship list.
        /// </summary>
        [SerializeField]
        private Transform enemyShipsRearTr;
        [SerializeField]
        private Transform enemyShipsRightTr;
        [SerializeField]
        private Transform enemyShipsLeftTr;
        /// <summary>
        /// Enemy fleet speed, overwritten at the same points as playerShipsSpeed. The enemy fleet
        /// starts with a yaw of 270 degrees, so its forward vector is (-1, 0, 0) and positive speed
        /// moves it toward negative x.
        /// </summary>
        private float enemyShipsSpeed = 0.4f;

        [SerializeField]
        private BattleEnvironmentAirPlaneController environementAirPlaneController;

        /// <summary>
        /// The controller receives this class's UI cue callbacks and reports entry and encounter
        /// completion back. Its BattlePhase property is also read by SkipEntryOrEncountOrCutScene
        /// to decide which kind of skip applies.
        /// </summary>
        [SerializeField]
        private Marine.Battle.CameraWork.BattleCameraController battleCameraController;

        /// <summary>
        /// バトルフェーズ間やカットシーンに入る時の尺調整
        /// </summary>
        [SerializeField, Header("バトルフェーズ間やカットシーンに入る時の尺調整")]
        private BattleParameter battleParameter;

        /// <summary>
        /// デバッグ用Canvas GameObject
        /// </summary>
        [SerializeField, Header("■デバッグ用Canvas")]
        private GameObject debugCanvas;
        /// <summary>
        /// デバッグ用バトル情報全般
        /// </summary>
        [SerializeField, Header("■デバッグ用")]
        private BattleDebugParameter debugParameter;

        /// <summary>
        /// バトルスクリプトを初期化したことがあったか
        /// </summary>
        private bool isBattleScriptInitialized = false;
        /// <summary>
        /// バトルスタート表示であるか
        /// </summary>
        private bool isBattleStartUIPlayed = false;

        /// <summary>
        /// 両軍の艦隊の位置などのデータ
        /// </summary>
        private FleetPositionAndSpeed fleetPositionAndSpeed;
        /// <summary>
        /// 攻撃エフェクト管理コンポーネント
        /// </summary>
        private AttackEffect attackEffect;

        /// <summary>
        /// 交戦形態フェーズのデータ
        /// </summary>
        private BattleEntryPhaseScript entryPhaseScript;

        #endregion

        #region 初期化

        /// <summary>
        /// 初期化する
        /// </summary>
        public void Initialize()
        {
            // Clearing the result-skip flag makes OnCutSceneFinished, the pre-emptive callback and
            // PlayResultPhase start out on their normal, non-skipped paths.
            isBattleSkipped = false;
            // The AttackEffect on this same GameObject builds the SD attack and hit tweens. Prefab
            // and parameter lookups further down go through the AttackEffect singleton instead.
            attackEffect = this.GetComponent<AttackEffect>();

            //バトルUISceneの読み込みを開始
            SceneManager.LoadSceneAsync("BattleCutScene", LoadSceneMode.Additive).AsObservable().Subscribe(_ =>
            {
                // The cut-scene manager singleton exists only after BattleCutScene has loaded, so
                // its resume callback is registered inside this subscription. The BattleUI load is
                // nested below it, so UI setup always follows the cut-scene load.
                SingletonMonoBehaviour<BattleCutSceneManager>.Instance.SetResumeSDBattleCallback(
                    OnCutSceneFinished
                );

                // On a load error the failure is only logged. None of the setup in the success
                // callback runs, so no models are built and the script chain never starts.
                VELBEVEX.AssetBundle.AssetLoader.LoadScene("Scenes/BattleUI", LoadSceneMode.Additive, (Scene s) =>
                {
                    //シーン読み込み完了
                    LHDebug.Log("BattleUIScene読み込み完了");

                    // The UI gets the world camera and stays hidden until InitializeBattlePhase
                    // reactivates it at the first battle script.
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SetWorldCamera(worldCamera);
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ActivateUIItems(false);
                    //戦闘へスキップ時にエントリー、エンカウント、カットシーンの時はスキップする
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SkipToBattle = SkipEntryOrEncountOrCutScene;
                    // The UI skip buttons route back into this class. SkipToBattle skips the
                    // entry, the encounter or the current cut scene, depending on the camera
                    // phase, and SkipToResult moves currentIndex to the result script.
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SkipToResult = SkipToResultPhase;
                    
                    // 先読みが必要なidの収集 //
                    var sdBattlePhaseScripts = SingletonClass<BattleModel>.Instance.AnimationScriptList.Where(
                        x => x.BattlePhase == BattlePhase.Battle
                    ).OfType<BattlePhaseScript>();

                    // Crew icons to preload are the distinct positive ShipSkillUseCrewId values of
                    // the battle-phase scripts, so zero or negative ids are dropped.
                    // sdBattlePhaseScripts is a lazy query, so each use below enumerates the
                    // script list again.
                    var crewIdList = new List<int>();
                    crewIdList.AddRange(
                        sdBattlePhaseScripts.Select(
                            x => x.ShipSkillUseCrewId
                        ).Where(
                            x => x > 0
                        ).Distinct()
                    );
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.StartToLoadCrewIcon(crewIdList);

                    // Skill ids come from three script fields, and Distinct applies within each
                    // field only. For example, id 7 used as both a CrewSkillId and a ShipSkillId
                    // ends up in the list twice, as [7, 7].
                    var skillIdList = new List<int>();
                    skillIdList.AddRange(
                        sdBattlePhaseScripts.Select(
                            x => x.CrewSkillId
                        ).Where(
                            x => x > 0
                        ).Distinct()
                    );

                    skillIdList.AddRange(
                        sdBattlePhaseScripts.Select(
                            x => x.ShipSkillId
                        ).Where(
                            x => x > 0
                        ).Distinct()
                    );

                    skillIdList.AddRange(
                        sdBattlePhaseScripts.Select(
                            x => x.CounterShipSkillId
                        ).Where(
                            x => x > 0
                        ).Distinct()
                    );

                    // Flagship and friend skills are taken from the player data when their ids are
                    // positive. The enemy flagship check sits inside this block, so the enemy
                    // skill is not added when BattlePlayerData is null.
                    if (SingletonClass<BattleModel>.Instance.BattlePlayerData != null)
                    {
                        if (SingletonClass<BattleModel>.Instance.BattlePlayerData.FlagshipSkillId > 0)
                        {
                            skillIdList.Add(
                                SingletonClass<BattleModel>.Instance.BattlePlayerData.FlagshipSkillId
                            );
                        }

                        if (SingletonClass<BattleModel>.Instance.BattlePlayerData.FriendSkillId > 0)
                        {
                            skillIdList.Add(
                                SingletonClass<BattleModel>.Instance.BattlePlayerData.FriendSkillId
                            );
                        }

                        if (SingletonClass<BattleModel>.Instance.BattleEnemyData != null && SingletonClass<BattleModel>.Instance.BattleEnemyData.FlagshipSkillId > 0)
                        {
                            skillIdList.Add(
                                SingletonClass<BattleModel>.Instance.BattleEnemyData.FlagshipSkillId
                            );
                        }
                    }

                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.StartToLoadSkillIcon(skillIdList);

                    // The profile images use element 0 of both fixed ship lists, so both lists
                    // must be non-empty here. The enemy icon id stays 0 when there is no enemy
                    // data.
                    int playerIconId = SingletonClass<GameModel>.Instance.PlayerModel.IconId;
                    int playerShipImageId = SingletonClass<BattleModel>.Instance.PlayerFixedShipDataList[0].ImageId;
                    int enemyIconId = 0;
                    if (SingletonClass<BattleModel>.Instance.BattleEnemyData != null) {
                        enemyIconId = SingletonClass<BattleModel>.Instance.BattleEnemyData.IconId;
                    }
                    int enemyShipImageId = SingletonClass<BattleModel>.Instance.EnemyFixedShipDataList[0].ImageId;
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SetProfileAndFlagShipIcons(playerIconId, playerShipImageId, enemyIconId, enemyShipImageId);

                    // The voice type falls back to 5 when player data is absent. The voice manager
                    // also receives the battle scripts as a materialized list, so it can preload
                    // what those scripts use.
                    int voiceType = 5;
                    if (SingletonClass<BattleModel>.Instance.BattlePlayerData != null) {
                        voiceType = SingletonClass<BattleModel>.Instance.BattlePlayerData.VoiceType;
                    }
                    SingletonMonoBehaviour<BattleVoiceManager>.Instance.LoadRequiredVoiceData(voiceType, sdBattlePhaseScripts.ToList());

                    //モデル生成
                    CreateModels();
                    // Models are created before StartAnimation because the entry script positions
                    // the ship slot transforms that CreateModels has just filled and given info
                    // panels.
                    LHDebug.Log("モデル生成完了");

                    // モデル生成後に渡しておいたスクリプトを実行する
                    StartAnimation();
                    // The UI cue callbacks and the two completion callbacks are assigned before
                    // StartCameraWork, so the first camera events already have handlers.
                    // OnEntryCameraworkCompleted and OnEncountCameraworkCompleted are how the
                    // chain moves from entry to encounter to battle.
                    battleCameraController.ShowFlagshipSkillAction = ShowFlagshipSkill;
                    battleCameraController.ShowWarningBeltAction = ShowWarningAnimation;
                    battleCameraController.ShowEncountNormalUIAction = ShowEncountNormalUI;
                    battleCameraController.ShowEnemyFlagshipSkillAction = ShowEnemyFlagshipSkill;
                    battleCameraController.ShowEnemyShipsNameAction = ShowEnemyShipsName;
                    battleCameraController.OnEntryCameraworkCompleted = OnEntryCameraWorkFinished;
                    battleCameraController.OnEncountCameraworkCompleted = OnEncountCameraWorkFinished;
                    battleCameraController.StartCameraWork();

                    // The fade and hiding the debug canvas come last, after the models, the first
                    // script and the camera work are in place.
                    TransitionManager.FadeOut();
                    debugCanvas.SetActive(false);
                },
                    (AssetBundleException err) => { LHDebug.LogError(err); }
                );
            });
        }

        /// <summary>
        /// 自艦隊、敵艦隊の生成
        /// </summary>
        private void CreateModels()
        {
            // Slot transforms are filled in list order from the fixed ship data, and slots past
            // the data count are left untouched. For example, 6 transforms and 4 ships fill
            // indices 0 to 3, and slots 4 and 5 keep no model.
            var playerFixedShipDataList = SingletonClass<BattleModel>.Instance.PlayerFixedShipDataList;
            var enemyFixedShipDataList = SingletonClass<BattleModel>.Instance.EnemyFixedShipDataList;

            LHDebug.Log("艦モデルInstantiate開始");

            int shipIndex = 0;
            foreach (var shipTr in playerShipTrList)
            {
                // 艦艇が存在しない場合は終わる
                if (shipIndex >= playerFixedShipDataList.Count)
                {
                    break;
                }

                var losicData = playerFixedShipDataList[shipIndex];
                // Every used slot must carry a BattleShipObject. Recreate builds the model from
                // the logic data, and the UI then attaches the info panel to the same slot, with
                // true marking the player side.
                var shipObject = shipTr.GetComponent<BattleShipObject>();
                shipObject.Recreate(losicData);

                // 艦隊上に表示する艦艇情報の生成
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.CreateShipBaseInfo(true, shipTr, losicData);

                shipIndex++;
                LHDebug.Log($"自艦隊{shipIndex}番艦Instantiate完了");
            }

            shipIndex = 0;
            // The enemy side repeats the same fill, passing false as the side flag for its info
            // panels.
            foreach (var shipTr in enemyShipTrList)
            {
                // 艦艇が存在しない場合は終わる
                if (shipIndex >= enemyFixedShipDataList.Count)
                {
                    break;
                }

                var logicData = enemyFixedShipDataList[shipIndex];
                var shipObject = shipTr.GetComponent<BattleShipObject>();
                shipObject.Recreate(logicData);

                // 艦隊上に表示する艦艇情報の生成
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.CreateShipBaseInfo(false, shipTr, logicData);

                shipIndex++;
                LHDebug.Log($"敵艦隊{shipIndex}番艦Instantiate完了");
            }
        }

        /// <summary>
        /// バトルの生成が完了してからの初動で指定されるメソッド
        /// スクリプトのクリアは後で行うため、ここは再生から始める
        /// </summary>
        private void StartAnimation()
        {
            // Runs whichever script currentIndex points at, which is index 0 on the first call
            // after Initialize.
            PlayScript();
        }

        /// <summary>
        /// Scans from index 0 and returns the first turn-1 battle script, or the first non-battle
        /// script in the Escape or Result phase. For example, [Entry, Battle t0, Battle t0, Battle
        /// t1] gives 3. With no match it returns the last index, and -1 for an empty list.
        /// </summary>
        private int GetFirstIndexAfterPreemptiveAttack()
        {
            int scriptCount = SingletonClass<BattleModel>.Instance.AnimationScriptList.Count;
            for (int i = 0; i < scriptCount; i++) {
                var animScript = SingletonClass<BattleModel>.Instance.AnimationScriptList[i];

                // Battle-phase scripts stop the scan only at turn 1, so the turn-0 pre-emptive
                // attacks are passed over. Entry scripts fall to the else branch and are skipped
                // because their phase is neither Escape nor Result.
                if (animScript is BattlePhaseScript) {
                    if ((animScript as BattlePhaseScript).Turn == 1) {
                        return i;
                    }
                }
                else {
                    if (animScript.BattlePhase == BattlePhase.Escape || animScript.BattlePhase == BattlePhase.Result) {
                        return i;
                    }
                }
            }

            return scriptCount - 1;
        }

        #endregion

        #region スクリプト実行
        #region エンタリー～エンカウントフェーズ

        /// <summary>
        /// アニメーションスクリプトを実行する
        /// </summary>
        private void PlayScript()
        {
            // An index past the end ends the chain: nothing is played or scheduled after the last
            // script.
            if (currentIndex >= SingletonClass<BattleModel>.Instance.AnimationScriptList.Count)
            {
                return;
            }

            var animScript = SingletonClass<BattleModel>.Instance.AnimationScriptList[currentIndex];
            switch (animScript.BattlePhase)
            {
                // Entry advances the index at once. The next PlayScript call comes from
                // OnEncountCameraWorkFinished or from the encounter skip, not from this method.
                case BattlePhase.Entry:
                    PlayEntryPhase(animScript as BattleEntryPhaseScript);

                    currentIndex++;
                    break;
                case BattlePhase.Battle:
                    // The first battle script of any kind runs InitializeBattlePhase once, guarded
                    // by isBattleScriptInitialized, and sets the SD battle speed UI.
                    if (isBattleScriptInitialized == false)
                    {
                        InitializeBattlePhase();
                        isBattleScriptInitialized = true;
                        SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SetSDBattleSpeed(false);
                    }
                    var bScript = animScript as BattlePhaseScript;
                    // Turn 0 is the pre-emptive attack. PlayPreemptiveAttackPhase plays every
                    // turn-0 Attack script in one batch, and its callback jumps currentIndex to
                    // the first turn-1 or escape/result script. After a skip to result, the
                    // callback leaves the index that SkipToResultPhase set and simply calls
                    // PlayScript.
                    if (bScript.Turn == 0) {
                        PlayPreemptiveAttackPhase(() =>
                        {
                            if (isBattleSkipped == false) {
                                currentIndex = GetFirstIndexAfterPreemptiveAttack();
                                // The camera phase is set to Battle before ResumeSDBattleCallback
                                // can swap the callback. Otherwise a later battle skip would hit a
                                // replaced callback and the chain would stall.
                                battleCameraController.BattlePhase = BattlePhase.Battle; // ここでBattlePhaseを更新しておかないと、ResumeSDBattleCallback()でコールバックが別の物に入れ替わってしまい、バトルスキップに移行した際に処理が止まってしまう
                                battleCameraController.ResumeCameraWork(true, 0.5f);
                            }
                            PlayScript();
                        });
                    }
                    else {
                        // Other battle scripts dispatch on action type, and PlayBattlePhase
                        // advances currentIndex itself except for cut-scene attacks. The enemy
                        // fleet is re-activated because the pre-emptive phase may have hidden it.
                        PlayBattlePhase(bScript);
                        enemyShipsTr.gameObject.SetActive(true);
                    }

                    break;
                // Escape and Result advance the index before their delayed work finishes, so the
                // PlayScript from ShowBattleEnd reads the following script.
                case BattlePhase.Escape:
                    PlayEscapePhase(animScript as EscapePhaseScript);

                    currentIndex++;
                    break;

                case BattlePhase.Result:
                    PlayResultPhase(animScript as BattleResultPhaseScript);

                    currentIndex++;
                    break;
            }
        }


        /// <summary>
        /// エントリーフェーズ
        /// </summary>
        /// <param name="script"></param>
        private void PlayEntryPhase(BattleEntryPhaseScript script)
        {
            LHDebug.Log("■エントリーフェーズ");

            // Ship info panels move to the cut-scene canvas, and the remaining-ship counters are
            // seeded from the entry script's ship lists and formation ids before the panels start
            // sorting.
            if (SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance != null)
            {
                //ローカルポジション調整
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.MoveShipBaseInfoToCutSceneCanvas();

                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.InitializeRemainingShips(script.PlayerBattleShipList, script.PlayerFormationId, script.EnemyBattleShipList, script.EnemyFormationId);
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.StartShipInfoBaseSorted();
            }

            // The entry script is kept because OnEntryCameraWorkFinished, InitializeBattlePhase's
            // log and the pre-emptive phase all read it. The entry script must therefore run
            // before any of them.
            entryPhaseScript = script;

            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowEngageTypeAndAirSuperiority(SingletonClass<BattleModel>.Instance.BattleFieldData); // 交戦形態・制空状態演出

            // The formation layout runs before the fleets start moving, so the extent markers and
            // the camera reference position describe the recentred fleet at its start point.
            SetShipsLocalPositionAsAppropriate(script);

            // The enemy fleet starts 150 units along +x with a yaw of 270 degrees. It therefore
            // moves toward -x, toward the player fleet that SetShipsLocalPositionAsAppropriate
            // places at x = -80.
            Vector3 enemyShipsInitPosition = new Vector3(150, 0, 0);
            Vector3 enemyShipsInitRotation = new Vector3(0, 270, 0);

            // Entry speeds come from battleParameter. The approach type is then used 1-based to
            // index FleetPositionAndSpeedList, so approach value 1 selects element 0 for the later
            // battle-start pose and speeds.
            playerShipsSpeed = battleParameter.PlayerShipsSpeed;
            enemyShipsSpeed = battleParameter.EnemyShipsSpeed;
            enemyShipsTr.position = enemyShipsInitPosition;
            enemyShipsTr.eulerAngles = enemyShipsInitRotation;

            // 位置とスピードを更新するObservableを登録する
            fleetPositionAndSpeed = battleParameter.FleetPositionAndSpeedList[(int)script.BattleApproachType - 1];

            // Movement is a per-frame subscription on each fleet root. It re-reads the speed
            // fields and isPaused every frame, so later speed changes and pauses apply without
            // resubscribing. For example, speed 0.4 at 60 frames per second moves about 0.0067
            // units per frame.
            playerShipsTr.UpdateAsObservable()
                .Subscribe(_ =>
                {
                    // 停止中は移動しない
                    if (isPaused == false)
                    {
                        playerShipsTr.position += playerShipsTr.forward * playerShipsSpeed * Time.deltaTime;
                    }
                });

            enemyShipsTr.UpdateAsObservable()
                .Subscribe(_ =>
                {
                    // 停止中は移動しない
                    if (isPaused == false)
                    {
                        enemyShipsTr.position += enemyShipsTr.forward * enemyShipsSpeed * Time.deltaTime;
                    }
                });

            SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlaySailingSound();
        }

        /// <summary>
        /// 適切な位置に艦隊を配置する
        /// </summary>
        /// <param name="script"></param>
        private void SetShipsLocalPositionAsAppropriate(BattleEntryPhaseScript script)
        {
            // 自軍は一旦配置
            playerShipsTr.position = Vector3.zero + new Vector3(-80, 0, -20);

            // 環境の設定。カメラのターゲットは、長さ取得などで座標を親子設定する前に行っておかないと、原点となる位置がずれる原因になる
            SingletonMonoBehaviour<EnvironmentManager>.Instance.SetFocus(playerShipsTr, true);

            // Formation ids are 1-based indexes into FormationPositionArray, so id 1 selects
            // element 0. Each formation's ShipPositionArray must be at least as long as the slot
            // list.
            var playerFormationPosition = battleParameter.FormationPositionArray[script.PlayerFormationId - 1];
            var enemyFormationPosition = battleParameter.FormationPositionArray[script.EnemyFormationId - 1];
            // Every slot gets its formation position, even slots without a model. Only slots with
            // children, meaning created models, count toward the bounds below.
            for (int i = 0; i < playerShipTrList.Count; i++) {
                var shipTr = playerShipTrList[i];
                shipTr.localPosition = playerFormationPosition.ShipPositionArray[i];

                
            }
            // Min and Max throw on an empty sequence, so at least one slot on each side must hold
            // a model when this runs.
            float minLocalPositionX = playerShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.x);
            float maxLocalPositionX = playerShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.x);
            float minLocalPositionZ = playerShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.z);
            float maxLocalPositionZ = playerShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.z);
            // 艦隊の大きさをはかるNullを、艦艇の座標を参照して配置
            Vector3 playerFleetCenterLocalPosition = new Vector3((minLocalPositionX + maxLocalPositionX) / 2.0f, 0, (minLocalPositionZ + maxLocalPositionZ) / 2.0f);

            // 艦艇を艦隊の中央が0,0になるように移動させる
            for (int i = 0; i < playerShipTrList.Count; i++) {
                // Recentring subtracts the centre of the bounding box. For x from -2 to 4 and z
                // from 0 to 6 the centre is (1, 0, 3), so a ship at (4, 0, 6) moves to (3, 0, 3).
                var shipTr = playerShipTrList[i];
                shipTr.localPosition = playerFormationPosition.ShipPositionArray[i] - playerFleetCenterLocalPosition;
            }

            // 艦隊の大きさをはかるNullを、艦艇の座標を参照して配置
            minLocalPositionX = playerShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.x);
            maxLocalPositionX = playerShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.x);
            minLocalPositionZ = playerShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.z);
            maxLocalPositionZ = playerShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.z);

            // Front and rear sit on the z axis at the extreme z values, and right and left sit on
            // the x axis at the extreme x values, all in the fleet root's local space.
            playerShipsFrontTr.localPosition = new Vector3(0, 0, maxLocalPositionZ);
            playerShipsRearTr.localPosition = new Vector3(0, 0, minLocalPositionZ);
            playerShipsRightTr.localPosition = new Vector3(maxLocalPositionX, 0, 0);
            playerShipsLeftTr.localPosition = new Vector3(minLocalPositionX, 0, 0);

            // The enemy layout repeats the player steps. Its recentring subtracts the centre from
            // the localPosition just assigned, which gives the same result as the player version.
            for (int i = 0; i < enemyShipTrList.Count; i++) {
                var shipTr = enemyShipTrList[i];
                shipTr.localPosition = enemyFormationPosition.ShipPositionArray[i];
            }

            minLocalPositionX = enemyShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.x);
            maxLocalPositionX = enemyShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.x);
            minLocalPositionZ = enemyShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.z);
            maxLocalPositionZ = enemyShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.z);
            // 艦隊の大きさをはかるNullを、艦艇の座標を参照して配置
            Vector3 enemyFleetCenterLocalPosition = new Vector3((minLocalPositionX + maxLocalPositionX) / 2.0f, 0, (minLocalPositionZ + maxLocalPositionZ) / 2.0f);

            // 艦艇を艦隊の中央が0,0になるように移動させる
            for (int i = 0; i < enemyShipTrList.Count; i++) {
                var shipTr = enemyShipTrList[i];
                shipTr.localPosition = shipTr.localPosition - enemyFleetCenterLocalPosition;
            }

            // 艦隊の大きさをはかるNullを、艦艇の座標を参照して配置
            minLocalPositionX = enemyShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.x);
            maxLocalPositionX = enemyShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.x);
            minLocalPositionZ = enemyShipTrList.Where(x => x.childCount > 0).Min(x => x.localPosition.z);
            maxLocalPositionZ = enemyShipTrList.Where(x => x.childCount > 0).Max(x => x.localPosition.z);

            // The enemy extent markers are set before SetCameraReferencePosition runs, so the
            // camera update comes after both fleets are laid out.
            enemyShipsFrontTr.localPosition = new Vector3(0, 0, maxLocalPositionZ);
            enemyShipsRearTr.localPosition = new Vector3(0, 0, minLocalPositionZ);
            enemyShipsRightTr.localPosition = new Vector3(maxLocalPositionX, 0, 0);
            enemyShipsLeftTr.localPosition = new Vector3(minLocalPositionX, 0, 0);

            // カメラの基準位置を更新
            battleCameraController.SetCameraReferencePosition();
        }

        /// <summary>
        /// Entry camera cue: plays the entry voice and opens the flagship and friend skill window.
        /// Ids default to 0 and texts to empty when player data is missing, and isFriend stays
        /// false without a selected friend model. The empty completion callback means nothing waits
        /// on the window.
        /// </summary>
        private void ShowFlagshipSkill()
        {
            SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayEntryVoice(); // エントリー時のボイス

            int skillId = 0;
            int friendSkillId = 0;
            string skillName = string.Empty;
            string friendSkillName = string.Empty;
            string skillEffect = string.Empty;
            string friendSkillEffect = string.Empty;
            bool isFriend = false;
            if (SingletonClass<BattleModel>.Instance.BattlePlayerData != null) {
                skillId = SingletonClass<BattleModel>.Instance.BattlePlayerData.FlagshipSkillId;
                friendSkillId = SingletonClass<BattleModel>.Instance.BattlePlayerData.FriendSkillId;
                skillName = SingletonClass<BattleModel>.Instance.BattlePlayerData.FlagshipSkillName;
                friendSkillName = SingletonClass<BattleModel>.Instance.BattlePlayerData.FriendSkillName;
                skillEffect = SingletonClass<BattleModel>.Instance.BattlePlayerData.FlagshipSkillEffect;
                friendSkillEffect = SingletonClass<BattleModel>.Instance.BattlePlayerData.FriendSkillEffect;
            }

            if (SingletonClass<BattleModel>.Instance.SelectedFriendModel != null) {
                isFriend = SingletonClass<BattleModel>.Instance.SelectedFriendModel.IsFriend;
            }
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowEntryMainShipSkill(
                skillId, 
                friendSkillId, 
                skillName, 
                friendSkillName, 
                skillEffect, 
                friendSkillEffect,
                isFriend,
                () => { }
            );
        }

        /// <summary>
        /// Warning cue from the camera. The empty callback means the script chain does not depend
        /// on this animation ending.
        /// </summary>
        private void ShowWarningAnimation()
        {
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.StartWarningAnimation(
                () => { }
            );
        }

        /// <summary>
        /// Encounter cue that only forwards to the UI manager and has no effect on the script
        /// chain.
        /// </summary>
        private void ShowEncountNormalUI()
        {
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowEncountNormalUI();
        }

        /// <summary>
        /// The enemy flagship skill window appears only when enemy data exists; otherwise this cue
        /// does nothing.
        /// </summary>
        private void ShowEnemyFlagshipSkill()
        {
            if (SingletonClass<BattleModel>.Instance.BattleEnemyData != null)
            {
                var enemyData = SingletonClass<BattleModel>.Instance.BattleEnemyData;
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowEncountEnemyFlagShipSkillWindow(
                    enemyData.FlagshipSkillId,
                    enemyData.FlagshipSkillName,
                    enemyData.FlagshipSkillEffect,
                    () => { }
                );
            }
        }

        /// <summary>
        /// Shows the enemy ship names from the fixed enemy list and is skipped when that list is
        /// null.
        /// </summary>
        private void ShowEnemyShipsName()
        {
            if (SingletonClass<BattleModel>.Instance.EnemyFixedShipDataList != null)
            {
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowEncountEnemyInfo(
                    SingletonClass<BattleModel>.Instance.EnemyFixedShipDataList
                );
            }
        }

        /// <summary>
        /// エントリーフェーズが終了した
        /// </summary>
        private void OnEntryCameraWorkFinished()
        {
            // If the entry was skipped, the skip path has already started the encounter, so
            // returning here stops it from starting twice.
            if (isEntrySkipped == true)
            {
                return;
            }

            int mainSkillIndex = entryPhaseScript.MainShipSkillIndex;
            int friendSkillIndex = entryPhaseScript.FriendShipSkillIndex;

            // isEntrySkipped is checked again when the action runs and again after the 0.3 s
            // fade-out, because a skip pressed during the fade would otherwise start a second
            // encounter. The fade-in runs in either case, so the screen is not left black.
            Action newAct = () =>
            {
                if (isEntrySkipped == true)
                {
                    return;
                }

                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.DoFadeOut(0.3f, () => {
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.DoFadeIn(0.3f);

                    if (isEntrySkipped == true)
                    {
                        return;
                    }

                    // The encounter starts here: camera work, encounter UI, the encounter voice
                    // and Morse sound, and the sailing sound is stopped. The environment focus
                    // then moves to the enemy fleet.
                    battleCameraController.StartEncountCameraWork();
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.StartEncountAnimation();
                    SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayEncountVoice(); // エンカウント時、敵が発見したときのボイス
                    SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayMorseCodeSound();
                    SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.StopSailingSound();

                    // カウント開始位置にフォーカス
                    SingletonMonoBehaviour<EnvironmentManager>.Instance.SetFocus(enemyShipsTr, true);
                });
            };
			newAct();
		}

        /// <summary>
        /// エンカウントフェーズが終了したときのコールバックメソッド
        /// </summary>
        private void OnEncountCameraWorkFinished()
        {
            // An encounter skip has already called PlayScript, so returning here stops the battle
            // chain from being started a second time.
            if (isEncountSkipped == true)
            {
                return;
            }

            //バトルスクリプト開始
            PlayScript();

            // 色んな種類のトレイルエフェクトを低品質に切り替える
            SwitchAllShipsTrailParticles(false);

            //ボタン破棄
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SetCutsceneCanvasButtonsActive(false);
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SetEntryEncountGroupDisable();

            // カメラ停止 
            battleCameraController.DisableCameraWork();
        }

        /// <summary>
        /// スキップして対局フェーズに移行する
        /// </summary>
        private void SkipEntryOrEncountOrCutScene()
        {
            // エントリーフェーズをスキップする
            if (isEntrySkipped == false && battleCameraController.BattlePhase == BattlePhase.Entry)
            {
                // The flag is set before the fade so that OnEntryCameraWorkFinished and any
                // pending entry action bail out. The fade callback resumes camera work, starts the
                // encounter directly, releases the warning animation's wait and removes the entry
                // flagship window.
                isEntrySkipped = true;
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.DoFadeOut(0.5f, () => {
                    //バトルカメラワークが開始したフラグを立ててから
                    battleCameraController.ResumeCameraWork(true, 0.5f);

                    battleCameraController.StartEncountCameraWork();
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.StartEncountAnimation();
                    SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.StopSailingSound();

                    // カウント開始位置にフォーカス
                    SingletonMonoBehaviour<EnvironmentManager>.Instance.SetFocus(enemyShipsTr, true);

                    // エントリー演出のシリンダー座標到達アニメーション再生前の待機を終了
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.HaltWarningAnimation();
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.RemoveEntryFlagShipSkillWindow();
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.DoFadeIn(0.5f);
                });
            }
            // エンカウントフェーズをスキップする
            else if (isEncountSkipped == false && battleCameraController.BattlePhase == BattlePhase.Encount)
            {
                // The encounter skip mirrors OnEncountCameraWorkFinished and also starts battle
                // camera work itself. Its flag turns the camera's own later completion callback
                // into a no-op.
                isEncountSkipped = true;
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.DoFadeOut(0.5f, () =>
                {
                    //カメラ停止 
                    battleCameraController.DisableCameraWork();

                    //バトルスタート
                    battleCameraController.StartBattleCameraWork();

                    //色んな種類のトレイルエフェクトを低品質に切り替える
                    SwitchAllShipsTrailParticles(false);

                    //バトルスクリプト開始
                    PlayScript();

                    //ボタン破棄
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SetCutsceneCanvasButtonsActive(false);
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SetEntryEncountGroupDisable();
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.DoFadeIn(0.5f);
                });
            }
            // カットシーンをスキップする
            else if (battleCameraController.BattlePhase == BattlePhase.Battle)
            {
                // In the battle phase the skip asks the cut-scene manager to finish the current
                // cut scene and hides the cut-scene buttons. Neither flag is touched, so this
                // branch can be used repeatedly.
                SingletonMonoBehaviour<BattleCutSceneManager>.Instance.FinishCutScene();
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SetCutsceneCanvasButtonsActive(false);
            }
        }

        #endregion

        #region バトルフェーズ

        /// <summary>
        /// バトルフェーズを実行する
        /// </summary>
        /// <param name="script"></param>
        private void PlayBattlePhase(BattlePhaseScript script)
        {
            // Every case advances currentIndex right after starting its handler, except a
            // cut-scene attack, whose index is advanced in OnCutSceneFinished. The handlers
            // schedule the next PlayScript themselves.
            switch (script.SDActionType)
            {
                //切替（砲・雷・機のM）
                case BattleSDActionType.Switch:
                    PlayBattlePhaseSwitch(script);

                    currentIndex++;
                    break;
                case BattleSDActionType.Boost:
                    PlayBattlePhaseBoost(script);

                    currentIndex++;
                    break;

                case BattleSDActionType.Attack:
                case BattleSDActionType.AttackCounter:
                    //攻撃の演出を実行する要素が揃っていなければスキップ
                    bool isPlayCutScene = script.BattleCutSceneType != BattleCutSceneType.None;

                    //攻撃艦が撃てる状態か確認
                    if (isPlayCutScene) {
                        // The cut scene is dropped, and a plain SD attack played instead, when the
                        // actor's model cannot fire the weapon the cut scene shows: cannon,
                        // surface torpedo or submarine torpedo. Any other cut-scene type stays
                        // enabled.
                        var actorShipTr = script.IsPlayerAction ? playerShipTrList[script.ActorIndex] : enemyShipTrList[script.ActorIndex];
                        var actorShipModel = GetBattleShipModelFromTr(actorShipTr);
                        if (script.BattleCutSceneType == BattleCutSceneType.CannonAttack && actorShipModel.IsCannonShootable() == false)
                        {
                            isPlayCutScene = false;
                        }

                        if (script.BattleCutSceneType == BattleCutSceneType.DestroyShipTorpedoAttack && actorShipModel.IsTorpedoShootableNotSubmarine() == false)
                        {
                            isPlayCutScene = false;
                        }

                        if (script.BattleCutSceneType == BattleCutSceneType.SubmarineTorpedoAttack && actorShipModel.IsTorpedShootableSubmarine() == false)
                        {
                            isPlayCutScene = false;
                        }
                    }

                    if (isPlayCutScene == false)
                    {
                        //攻撃
                        PlayBattlePhaseAttack(script);

                        currentIndex++;
                    }
                    else
                    {
                        //カットシーン
                        PlayBattlePhaseCutScene(script);
                    }
                    break;

                // Heal, sick-heal counter and survive share the heal presentation.
                // PlayBattlePhaseHeal chooses the log text from the script's action-type flags.
                case BattleSDActionType.Heal:
                case BattleSDActionType.HealSickCounter:
                case BattleSDActionType.Survive:
                    //修復
                    PlayBattlePhaseHeal(script);

                    currentIndex++;
                    break;
                // A poison tick can sink the acting ship, so its handler may hold the chain until
                // a camera focus ends.
                case BattleSDActionType.SickDamage:
                    //毒状態の与ダメージ
                    PlayBattlePhaseSickDamage(script);

                    currentIndex++;
                    break;
                case BattleSDActionType.AutoHealSick:
                    //毒状態のターン進行レコード
                    PlayBattlePhaseSickAutoHeal(script);

                    currentIndex++;
                    break;
            }
        }

        #region バトルフェーズ：切替（砲・雷・機のM）

        /// <summary>
        /// バトルフェーズにかかわる初期化
        /// </summary>
        private void InitializeBattlePhase()
        {
            //カットシーン時に移動したUIを元の位置の戻す
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.MoveShipBaseInfoToUICanvas();

            //カメラワークをバトルフェーズに
            battleCameraController.BattlePhase = BattlePhase.Battle;

            //UIをだしてもよい状態に
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ActivateUIItems(true);

            //ログ
            LHDebug.Log("■バトルフェーズ");
            // The engage-type and air-superiority log lines are built from entryPhaseScript, so
            // this relies on the entry script having already played.
            var logList = BattleLogManager.GetEngageTypeAndAirSuperiorityLogList(entryPhaseScript);
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.AddBattleLogList(logList, false);

            //艦艇初期化
            var playerShipObjectList = playerShipsTr.gameObject.GetComponentsInChildren<BattleShipObject>();
            // Each ship object on both sides is given DiveIntoWaterIfSubmarine(false) and has
            // carrier airplanes cleared before the battle turns begin.
            foreach (var shipObject in playerShipObjectList)
            {
                shipObject.DiveIntoWaterIfSubmarine(false);
                shipObject.ClearAirplanesIfAircareer();
            }

            var enemyShipObjectList = enemyShipsTr.gameObject.GetComponentsInChildren<BattleShipObject>();
            foreach (var shipObject in enemyShipObjectList)
            {
                shipObject.DiveIntoWaterIfSubmarine(false);
                shipObject.ClearAirplanesIfAircareer();
            }
        }

        /// <summary>
        /// 砲・雷・機の切替の再生
        /// </summary>
        /// <param name="script"></param>
        private void PlayBattlePhaseSwitch(BattlePhaseScript script)
        {
            //主砲を相手艦隊に向ける
            var playerShipList = playerShipsTr.gameObject.GetComponentsInChildren<BattleShipModel>();
            // Gun mounts on every model turn toward the opposing fleet's root Transform, not
            // toward a specific ship.
            foreach (var shipModel in playerShipList)
            {
                shipModel.RotateGunMountInSD(enemyShipsTr);
            }

            var enemyShipList = enemyShipsTr.gameObject.GetComponentsInChildren<BattleShipModel>();
            foreach (var shipModel in enemyShipList)
            {
                shipModel.RotateGunMountInSD(playerShipsTr);
            }

            //各艦艇のバフを消去
            for (int i = 0; i < playerShipTrList.Count; i++)
            {
                // Buff icons are cleared per slot index over all slots, including empty ones, at
                // every turn switch.
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ClearBuffIconOnShipBase(true, i);
            }

            for (int i = 0; i < enemyShipTrList.Count; i++)
            {
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ClearBuffIconOnShipBase(false, i);
            }

            // Turn 1 resets both fleets to the approach-specific start pose and speeds, moves the
            // player root to (10, 0, 0), and then starts battle camera work and the turn text.
            if (script.Turn == 1) {
                //バトルスタート位置から移動
                enemyShipsTr.position = fleetPositionAndSpeed.EnemyShipsPositionWhenSDBattleStart;
                enemyShipsTr.eulerAngles = fleetPositionAndSpeed.EnemyShipsRotationWhenSDBattleStart;
                playerShipsTr.position = new Vector3(10, 0, 0);
                SingletonMonoBehaviour<EnvironmentManager>.Instance.SetFocus(playerShipsTr, false);

                playerShipsSpeed = fleetPositionAndSpeed.PlayerShipsSpeed;
                enemyShipsSpeed = fleetPositionAndSpeed.EnemyShipsSpeed;

                battleCameraController.ResumeCameraWork(true, 0.5f);
                battleCameraController.StartBattleCameraWork();
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateTurnText(script.Turn, true);

                // The approach voice follows the engage type: TAdvantage1 plays the advantageous
                // voice, TDisadvantage1 the disadvantageous one, and every other type the neutral
                // one.
                if (SingletonClass<BattleModel>.Instance.EngageType == BattleApproachType.TAdvantage1) {
                    SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayAdvantageousApproachVoice(); // 有利な交戦形態に遷移する時のボイス
                }
                else if (SingletonClass<BattleModel>.Instance.EngageType == BattleApproachType.TDisadvantage1) {
                    SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayDisadvantageousApproachVoice(); // 不利な交戦形態に遷移する時のボイス
                }
                else {
                    SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayNeutralApproachVoice(); // 不利でも有利でもない交戦形態に遷移する時のボイス
                }
                // If the pre-emptive phase already played the battle-start banner, only the plate
                // is shown. Otherwise the banner plays first and the plate and timer follow in its
                // callback. Either way the next script starts DelayOfBattlePhaseFirstTurn seconds
                // after the plate.
                if (isBattleStartUIPlayed == true) {
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowBattleStartPlate();

                    //コールバック代わりに、指定した時間後に対局を進める
                    Observable.Timer(TimeSpan.FromSeconds(battleParameter.DelayOfBattlePhaseFirstTurn))
                    .Subscribe(x =>
                    {
                        // AddTo(this) ties the timer to this component, so a destroyed executor
                        // does not resume the chain.
                        PlayScript();
                    })
                    .AddTo(this);
                }
                else {
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowBattleStart(() => {
                        SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowBattleStartPlate();

                        //コールバック代わりに、指定した時間後に対局を進める
                        Observable.Timer(TimeSpan.FromSeconds(battleParameter.DelayOfBattlePhaseFirstTurn))
                        .Subscribe(x =>
                        {
                            PlayScript();
                        })
                        .AddTo(this);
                    });
                }
            }
            else {
                // Turns 2 and later show the turn text and a voice. Any turn other than 2 uses the
                // turn-3 voice, and the next script follows after DelayOfBattlePhaseNextTurn.
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateTurnText(script.Turn, true);

                if (script.Turn == 2) {
                    SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlaySwitchToTurn2Voice(); // 2ターン目の行動開始前のボイス
                }
                else {
                    SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlaySwitchToTurn3Voice(); // 3ターン目の行動開始前のボイス
                }
                //コールバック代わりに、指定した時間後に対局を進める
                Observable.Timer(TimeSpan.FromSeconds(battleParameter.DelayOfBattlePhaseNextTurn))
                .Subscribe(x =>
                {
                    PlayScript();
                })
                .AddTo(this);
            }
        }

        #endregion

        #region バトルフェーズ：ブースト（ソナー・対潜哨戒機・装甲シール・探照）

        /// <summary>
        /// ブーストの再生
        /// </summary>
        /// <param name="script"></param>
        private void PlayBattlePhaseBoost(BattlePhaseScript script)
        {
            // The adjustment is 0.1 minus the base delay, so dur is the base plus the adjustment,
            // which is 0.1 s up to float rounding. For example, base 1.5 gives adjustment -1.4 and
            // dur 0.1. A non-positive result falls back to 0.02 s.
            script.DelayAdjustment = -battleParameter.DelayOfBattlePhasePlayNext + 0.1f;
            float dur = battleParameter.DelayOfBattlePhasePlayNext + script.DelayAdjustment;
            if (dur <= 0) {
                dur = 0.02f;
            }

            var sequence = DOTween.Sequence();
            // Only the script with CrewSkillShowNumberInSame equal to 1 gets the 0.2 s lead-in.
            // The other scripts in the same group open their window at once.
            if (script.CrewSkillShowNumberInSame == 1) {
                sequence.AppendInterval(0.2f);
            }
            sequence.AppendCallback(() =>
            {
                var actorTr = script.IsPlayerAction ? playerShipTrList[script.ActorIndex] : enemyShipTrList[script.ActorIndex];

                //乗員スキル
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowCrewSkillWindow(
                    actorTr, 
                    script.IsPlayerAction, 
                    script.CrewSkillId, 
                    script.CrewSkillUseCrewId, 
                    script.CrewSkillShowNumberInSame);
                // The boost adds a buff icon for the crew skill on the actor's info panel. The
                // turn switch clears these icons at the next turn.
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.AddBuffIconToShipBase(script.IsPlayerAction, script.ActorIndex, script.CrewSkillId);

                //ログ
                var logList = BattleLogManager.GetBoostSkillLogList(script);
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.AddBattleLogList(logList, false);
            });

            //コールバック代わりに、指定した時間後に対局を進める
            sequence.AppendInterval(dur);
            // PlayScript runs from the sequence after the window, the optional 0.2 s and dur, so
            // boosts wait on the tween and not on a timer. currentIndex was already advanced by
            // PlayBattlePhase.
            sequence.AppendCallback(() =>
            {
                PlayScript();
            });
            sequence.Play();
        }

        #endregion

        #region バトルフェーズ：攻撃・反撃用カットシーン

        /// <summary>
        /// 攻撃時のカットシーンを再生する。
        /// </summary>
        /// <param name="script"></param>
        private void PlayBattlePhaseCutScene(BattlePhaseScript script)
        {
            //アタッカーのTransform
            var actorTr = script.IsPlayerAction ? playerShipTrList[script.ActorIndex] : enemyShipTrList[script.ActorIndex];

            // The timeline before the cut scene runs in this order: skill cut-in and charge
            // effect, a configured wait, fleet pause, target-mark wait, camera focus tween, half
            // the pre-fade delay, skill name hidden, fade-out over half the fade duration, then
            // the swap to the cut scene and the fade-in.
            var sequence = DOTween.Sequence();
            //エフェクト再生
            sequence.AppendCallback(() =>
            {
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipSkillCutInForSD(script.IsPlayerAction, script.ShipSkillId, script.ActorShip.Name);
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipBaseInfo(script.IsPlayerAction, script.ActorIndex);

                // The charge particle is instantiated as a child of the actor slot at local offset
                // (0, 0.1, 0), keeping its local transform values.
                var energyParticle = UnityEngine.Object.Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.ChargeEnergyParticlePrefab, actorTr, false);
                energyParticle.localPosition = new Vector3(0, 0.1f, 0);
            });

            ////ターゲット演出が再生されるまで、遅らせられた分の時間だけディレイ
            sequence.AppendInterval(battleParameter.DelayBeforeTargetArrowCutScene);

            //ここで味方が敵との距離を詰めるのを止める
            sequence.AppendCallback(() =>
            {
                // Pausing sets isPaused, so per-frame movement stops and the ships' smoke and
                // water particles pause while the camera closes in.
                ActivateSDShipsMoving(false);
            });

            sequence.AppendInterval(SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DurationBeforeTargetMark);
            //対象のアップ
            sequence.Append(battleCameraController.StartCutsceneFocus(actorTr, script.IsPlayerAction));
            sequence.AppendInterval(battleParameter.DelayBeforeFadeCutScene * 0.5f);

            sequence.AppendCallback(() =>
            {
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.HideSkillName();
            });

            //フェードを実行
            sequence.AppendCallback(() =>
            {
                // DoFadeOut gets no callback here. The following interval, of the same half
                // duration, is what waits for the screen to go dark.
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.DoFadeOut(battleParameter.DurationOfFadeToCutScene * 0.5f, null);
            });

            sequence.AppendInterval(battleParameter.DurationOfFadeToCutScene * 0.5f);
            sequence.AppendCallback(() =>
            {
                // At full black the SD view is disabled (main camera off, UI flagged as cut scene,
                // fleets paused), and the cut-scene objects are enabled, built from actor, target
                // and cut-scene type, and played. currentIndex still points at this script for
                // OnCutSceneFinished.
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.RemoveAttackEffectUI();
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ActivateUIItems(false);
                SetSDBattleValid(false);
                SingletonMonoBehaviour<BattleCutSceneManager>.Instance.SetGameObjectsActive(true);
                SingletonMonoBehaviour<BattleCutSceneManager>.Instance.CreateModels(script.ActorShip, script.TargetShip, script.BattleCutSceneType);
                SingletonMonoBehaviour<BattleCutSceneManager>.Instance.PlayCutScene(script);
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.SetCutsceneCanvasButtonsActive(true);
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.DoFadeIn(battleParameter.DurationOfFadeToCutScene * 0.5f);
            });
            sequence.Play();
        }

        #endregion

        #region バトルフェーズ：第一雷撃戦

        /// <summary>
        /// Plays every turn-0 Attack script in two passes: first all firings toward the hidden
        /// side, then a camera switch and all hits. onCompleted is called at the end. Which fleet
        /// is focused and which is hidden follows entryPhaseScript.BattleEntryType alone.
        /// </summary>
        private void PlayPreemptiveAttackPhase(Action onCompleted)
        {
            // Scripts are taken from the whole list and not from currentIndex onward, so every
            // turn-0 attack plays regardless of where the chain is.
            var preemptiveAttackScripts = SingletonClass<BattleModel>.Instance.AnimationScriptList.OfType<BattlePhaseScript>().Where(
                x => x.Turn == 0 && x.SDActionType == BattleSDActionType.Attack
            ).ToList();

            // 雷撃できる艦がいないなどの理由で第一雷撃戦が発生しない場合、後続の処理を実行する。
            if (preemptiveAttackScripts.Count == 0) {
                // With no pre-emptive attacks the callback runs synchronously, so PlayScript
                // re-enters at once and jumps to the first turn-1 index.
                onCompleted();
            }
            else {
                // The enemy start is the approach-specific battle-start position, offset by (10,
                // 0, 10), plus the current player fleet position.
                Vector3 enemyShipsInitPosition = fleetPositionAndSpeed.EnemyShipsPositionWhenSDBattleStart + new Vector3(10, 0, 10) + playerShipsTr.position;
                Vector3 enemyShipsInitRotation = fleetPositionAndSpeed.EnemyShipsRotationWhenSDBattleStart;
                enemyShipsTr.position = enemyShipsInitPosition;
                enemyShipsTr.eulerAngles = enemyShipsInitRotation;

                playerShipsSpeed = battleParameter.PlayerShipsSpeed;
                enemyShipsSpeed = battleParameter.EnemyShipsSpeed;

                // EngageType is turned into a 0-based camera preset index, so enum value 1 becomes
                // 0.
                int engageType = (int)SingletonClass<BattleModel>.Instance.EngageType - 1;
                // The attacking fleet is focused and the defending fleet deactivated while the
                // shots go out. A player-first attack also plays the pre-emptive voice.
                if (entryPhaseScript.BattleEntryType == BattleEntryType.PlayerFirstAttack) {
                    battleCameraController.StartPlayerFocusPreemptive(engageType, entryPhaseScript.PlayerFormationId);
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateTurnText(0, true);
                    enemyShipsTr.gameObject.SetActive(false);
                    SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayPreemptiveAttackVoice(); // 先制雷撃戦開始時のボイス
                    SingletonMonoBehaviour<EnvironmentManager>.Instance.SetFocus(playerShipsTr, false);
                }
                else {
                    battleCameraController.StartEnemyFocusPreemptive(engageType, entryPhaseScript.EnemyFormationId);
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateTurnText(0, false);
                    playerShipsTr.gameObject.SetActive(false);
                    SingletonMonoBehaviour<EnvironmentManager>.Instance.SetFocus(enemyShipsTr, false);
                }

                // isBattleStartUIPlayed is set only when the banner finishes. It tells turn 1 of
                // PlayBattlePhaseSwitch to skip the banner and show just the plate.
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowBattleStart(() =>
                {
                    isBattleStartUIPlayed = true;
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowFirstAttackResult(entryPhaseScript.BattleEntryType, entryPhaseScript.FirstAttackResultIndex, () => { });
                });

                // The outer sequence only schedules: it waits a fixed 6.5 s before the first shot
                // and then fires one callback per attack.
                var sequence = DOTween.Sequence();
                //，両陣営の艦隊がかぶるのが解消されたタイミングで第一雷撃戦を開始するのは、第一雷撃戦開始演出後１秒の瞬間。
                //１秒の演出間は動かす必要が無いので、静止待ちのためのディレイ
                sequence.AppendInterval(6.5f);

                // Each callback builds and plays its own nested sequence, so shots overlap and are
                // spaced only by DelayOfFirstAttackPhaseBetweenEachAttack. C# foreach gives each
                // iteration its own variable, so each callback captures its own script.
                foreach (var script in preemptiveAttackScripts) {
                    //第一雷撃戦の攻撃再生
                    sequence.AppendCallback(() =>
                    {
                        var actorShipTr = script.IsPlayerAction ? playerShipTrList[script.ActorIndex] : enemyShipTrList[script.ActorIndex];
                        var targetShipTr = script.IsPlayerAction ? enemyShipTrList[script.TargetIndex] : playerShipTrList[script.TargetIndex];
                        var attackType = script.SDAttackType;
                        var attackSequence = DOTween.Sequence();
                        attackSequence.AppendCallback(() =>
                        {
                            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipBaseInfo(script.IsPlayerAction, script.ActorIndex);
                        });
                        switch (attackType) {
                            case BattleSDAttackType.Cannon:
                                attackSequence.Append(attackEffect.GetCannonShootSequence(script.ActorShip, actorShipTr, targetShipTr));
                                break;
                            case BattleSDAttackType.AirplaneBomb:
                                // Without airplane data the model index falls back to 11. Crash
                                // count 0 is passed in this phase.
                                var airplaneModelIndex = 11;
                                if (script.ActorShip.AirplaneList.Count > 0) {
                                    airplaneModelIndex = script.ActorShip.AirplaneList[0].ModelIndex;
                                }
                                attackSequence.Append(attackEffect.GetAirplaneBombAttackSequence(actorShipTr, targetShipTr, airplaneModelIndex, 0));
                                break;
                            case BattleSDAttackType.Torpedo:
                                attackSequence.Append(attackEffect.GetTorpedoAttackSequence(script.ActorShip, actorShipTr, targetShipTr));
                                break;
                            case BattleSDAttackType.DepthCharge:
                                attackSequence.Append(attackEffect.GetDepthChargeAttackSequence(actorShipTr, targetShipTr));
                                break;
                            default:
                                break;
                        }
                        attackSequence.Play();
                    }
                    );

                    //それに続いて演出再生されるため、攻撃間にディレイ
                    sequence.AppendInterval(battleParameter.DelayOfFirstAttackPhaseBetweenEachAttack);
                }

                //カメラを動かす余韻
                sequence.AppendInterval(battleParameter.DelayOfFirstAttackBetweenAttackAndReceive);
                // After the last shot and the configured pause, the camera switches to the
                // defending side, which is re-activated, and the environment focus follows it.
                sequence.AppendCallback(() =>
                {
                    if (entryPhaseScript.BattleEntryType == BattleEntryType.PlayerFirstAttack) {
                        battleCameraController.StartEnemyFocusPreemptive(engageType, entryPhaseScript.PlayerFormationId);
                        enemyShipsTr.gameObject.SetActive(true);
                        SingletonMonoBehaviour<EnvironmentManager>.Instance.SetFocus(enemyShipsTr, false);
                    }
                    else {
                        battleCameraController.StartPlayerFocusPreemptive(engageType, entryPhaseScript.EnemyFormationId);
                        playerShipsTr.gameObject.SetActive(true);
                        SingletonMonoBehaviour<EnvironmentManager>.Instance.SetFocus(playerShipsTr, false);
                    }
                });

                //第一雷撃戦の被弾再生
                foreach (var script in preemptiveAttackScripts) {
                    //第一雷撃戦の被弾再生
                    sequence.AppendCallback(() =>
                    {
                        // The hit pass replays the firing sequence for the target's view, then
                        // appends the hit effect for the weapon type.
                        var actorShipTr = script.IsPlayerAction ? playerShipTrList[script.ActorIndex] : enemyShipTrList[script.ActorIndex];
                        var targetShipTr = script.IsPlayerAction ? enemyShipTrList[script.TargetIndex] : playerShipTrList[script.TargetIndex];
                        var maxHp = script.TargetShip.MaxHp;
                        var currentHp = script.TargetShip.BeforeHp;
                        var attackType = script.SDAttackType;
                        // isSank is true only when the target had HP and the damage brings it to
                        // zero or below. For example, BeforeHp 30 and Damage 30 sinks, while
                        // BeforeHp 0 never counts as a new sink.
                        var isSank = currentHp - script.Damage <= 0 && currentHp > 0;
                        var receiveSequence = DOTween.Sequence();
                        receiveSequence.AppendCallback(() =>
                        {
                            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipBaseInfo(!script.IsPlayerAction, script.TargetIndex);
                        });
                        switch (attackType) {
                            case BattleSDAttackType.Cannon:
                                receiveSequence.Append(attackEffect.GetCannonShootSequence(script.ActorShip, actorShipTr, targetShipTr));
                                break;
                            case BattleSDAttackType.AirplaneBomb:
                                var airplaneModelIndex = 11;
                                if (script.ActorShip.AirplaneList.Count > 0) {
                                    airplaneModelIndex = script.ActorShip.AirplaneList[0].ModelIndex;
                                }
                                receiveSequence.Append(attackEffect.GetAirplaneBombAttackSequence(actorShipTr, targetShipTr, airplaneModelIndex, 0));
                                break;
                            case BattleSDAttackType.Torpedo:
                                receiveSequence.Append(attackEffect.GetTorpedoAttackSequence(script.ActorShip, actorShipTr, targetShipTr));
                                break;
                            case BattleSDAttackType.DepthCharge:
                                receiveSequence.Append(attackEffect.GetDepthChargeAttackSequence(actorShipTr, targetShipTr));
                                break;
                            default:
                                break;
                        }
                        switch (attackType) {
                            case BattleSDAttackType.Cannon:
                            case BattleSDAttackType.AirplaneBomb:
                                //着弾エフェクト再生
                                receiveSequence.Append(attackEffect.GetCannonHitSequence(targetShipTr, script.IsMiss, script.IsCritical));
                                break;
                            case BattleSDAttackType.Torpedo:
                                //着弾エフェクト再生
                                receiveSequence.Append(attackEffect.GetTorpedoHitSequence(targetShipTr, script.IsMiss, script.IsCritical));
                                break;
                            case BattleSDAttackType.DepthCharge:
                                //着弾エフェクト再生
                                receiveSequence.Append(attackEffect.GetDepthChargeHitSequence(targetShipTr, script.IsMiss, script.IsCritical));
                                break;
                            default:
                                break;
                        }

                        //カメラを揺らす
                        if (isSank) {
                            receiveSequence.AppendCallback(() =>
                            {
                                // Killing the camera's tweens before the shake stops shakes from
                                // stacking. The rotation resets to zero when the one-second shake
                                // completes.
                                DOTween.Kill(worldCamera);
                                worldCamera.DOShakeRotation(1, 1, 10, 90, true)
                                .OnComplete(() =>
                                {
                                    worldCamera.transform.localEulerAngles = Vector3.zero;
                                });
                            });
                        }

                        //クリティカル
                        if (script.IsCritical) {
                            receiveSequence.AppendCallback(() =>
                            {
                                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowCritical(targetShipTr, null);
                            });

                            receiveSequence.AppendInterval(0.2f);
                        }

                        //HP画像にエフェクトして減らす
                        receiveSequence.AppendCallback(() =>
                        {
                            // The HP bar uses the target's max HP and pre-attack HP together with
                            // the damage. The returned RectTransform anchors the damage number.
                            var dmgUIRectTr = SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateShipBaseInfoHP(!script.IsPlayerAction, script.TargetIndex, maxHp, currentHp, script.Damage, script.TargetUIEffectType);

                            //ダメージナンバー
                            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowDamage(dmgUIRectTr, true, script.Damage, script.IsMiss, script.IsCritical, script.DamageNumberType, null);

                            if (script.IsMiss == false) {
                                // Only hits move the situation gauge. The sunk ship is marked dead
                                // among the remaining ships in the same step.
                                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateSituationGauge(script.GetSituationRate());
                            }

                            // ログ
                            var logList = BattleLogManager.GetAttackLogList(script);
                            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.AddBattleLogList(logList, true);

                            if (isSank) {
                                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateRemainingShipAsDead(!script.IsPlayerAction, script.TargetIndex);
                            }
                        });

                        //船を沈める
                        receiveSequence.Append(attackEffect.GetSmokeAndSinkAnimation(script.TargetShip, targetShipTr, maxHp, currentHp, script.Damage, script.TargetUIEffectType));
                        // The smoke or sink animation follows the HP update in the nested
                        // sequence, so it does not delay the outer sequence's spacing.
                        receiveSequence.Play();
                    });

                    //被弾の演出が再生されるため、攻撃間にディレイ
                    sequence.AppendInterval(battleParameter.DelayOfFirstAttackPhaseBetweenEachAttack);
                }

                //被弾の演出が再生されるため、攻撃間にディレイ
                sequence.AppendInterval(battleParameter.DelayAfterFirstAttackReceive);
                // After the final hit and DelayAfterFirstAttackReceive, the camera focus is
                // released and onCompleted resumes PlayScript.
                sequence.AppendCallback(() =>
                {
                    // 第一攻撃の撃たれた方の艦隊に対して注目して、バトルを開始する
                    battleCameraController.StopFocusing();
                    onCompleted();
                });
                sequence.Play();
            }
        }

        #endregion

        #region バトルフェーズ：攻撃

        /// <summary>
        /// 攻撃（バトルフェーズ）
        /// </summary>
        /// <param name="script"></param>
        private void PlayBattlePhaseAttack(BattlePhaseScript script, bool isCutSceneAttack = false)
        {
            //行動と行動ターゲットの艦艇
            var actorTr = script.IsPlayerAction ? playerShipTrList[script.ActorIndex] : enemyShipTrList[script.ActorIndex];
            var targetTr = script.IsPlayerAction ? enemyShipTrList[script.TargetIndex] : playerShipTrList[script.TargetIndex];

            //勝手に幅を広げないようダメージ前の値で描画する
            var maxHp = script.TargetShip.MaxHp;
            // Max HP and pre-attack HP are captured once, so the HP bar and the sink animation
            // start from the same values.
            var currentHp = script.TargetShip.BeforeHp;

            var attackType = script.SDAttackType;
            // Uses the same sink rule as the pre-emptive phase: the target had HP and the damage
            // brings it to zero or below.
            var isSank = currentHp - script.Damage <= 0 && currentHp > 0;

            // The animator is assigned in a later callback and read by the CloseTargetMark
            // callback through the captured variable, so it is set only after the mark step has
            // run.
            Animator targetMarkAnimator = null;
            var sequence = DOTween.Sequence();
            sequence.AppendCallback(() =>
            {
                //カットシーンじゃなかったらフォーカスして奥行の演出出す
                if (isCutSceneAttack == false) {
                    // Plain attacks focus the camera on actor and target, show the ship-skill
                    // cut-in and charge effect when a ship skill is used, and show the actor's
                    // panel. After a cut scene this whole step does nothing.
                    battleCameraController.StartSDAttackFocus(actorTr, targetTr, script.IsPlayerAction);

                    //自分に主役艦演出出す
                    if (script.ShipSkillId > 0) {
                        SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipSkillCutInForSD(script.IsPlayerAction, script.ShipSkillId, script.ActorShip.Name);

                        var energyParticle = UnityEngine.Object.Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.ChargeEnergyParticlePrefab, actorTr, false);
                        energyParticle.localPosition = new Vector3(0, 0.1f, 0);
                    }

                    //艦艇情報を画面に出す（演習中を表す）
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipBaseInfo(script.IsPlayerAction, script.ActorIndex);
                }
            });
            sequence.AppendInterval(SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DurationBeforeTargetMark);
            sequence.AppendCallback(() =>
            {
                targetMarkAnimator = SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowTargetMark(targetTr, false);
            });

            switch (attackType) {
                case BattleSDAttackType.Cannon:
                    {
                        sequence.Append(attackEffect.GetCannonShootSequence(script.ActorShip, actorTr, targetTr));
                        break;
                    }
                case BattleSDAttackType.AirplaneBomb:
                    {
                        //クラッシュ数は、機体数に対して33%起きたら1
                        var airplaneCrashRate = 0.0f;
                        // The crash amount is the crash ratio times 3, truncated. Any nonzero
                        // ratio below 0.33 is raised to 1.0. For example, 1 of 10 planes lost
                        // gives 3, 4 of 10 gives 1.2 and so 1, 9 of 10 gives 2, and zero quantity
                        // gives 0.
                        if (script.ActorShip.AirplaneQuantity > 0) {
                            airplaneCrashRate = (float)script.AirplaneCrashCount / (float)script.ActorShip.AirplaneQuantity;
                        }

                        //0じゃない33%未満は1に
                        if (airplaneCrashRate > 0 && airplaneCrashRate < 0.33f) {
                            airplaneCrashRate = 1.0f;
                        }

                        var airplaneCrashAmount = (int)(airplaneCrashRate * 3.0f);

                        var airplaneModelIndex = 11;
                        if (script.ActorShip.AirplaneList.Count > 0) {
                            airplaneModelIndex = script.ActorShip.AirplaneList[0].ModelIndex;
                        }

                        sequence.Append(attackEffect.GetAirplaneBombAttackSequence(actorTr, targetTr, airplaneModelIndex, airplaneCrashAmount));

                        sequence.AppendCallback(() =>
                        {
                            // After the fly-out, the actor's airplane counter shows the quantity
                            // minus the crashes.
                            var airplaneCount = script.ActorShip.AirplaneQuantity - script.AirplaneCrashCount;
                            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateShipBaseInfoAirplaneCount(script.IsPlayerAction, script.ActorIndex, airplaneCount);
                        });

                        break;
                    }
                case BattleSDAttackType.Torpedo:
                    {
                        sequence.Append(attackEffect.GetTorpedoAttackSequence(script.ActorShip, actorTr, targetTr));
                        break;
                    }
                case BattleSDAttackType.DepthCharge:
                    {
                        sequence.Append(attackEffect.GetDepthChargeAttackSequence(actorTr, targetTr));
                        break;
                    }
                default:
                    break;
            }

            sequence.AppendCallback(() =>
            {
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.CloseTargetMark(targetMarkAnimator);
            });

            // After a cut scene the attack takes DelayAdjustmentWhenCutSceneOrSank, pauses fleet
            // movement at once while the tween is still being built, and starts the hit focus on
            // target and actor.
            if (isCutSceneAttack == true) {
                //カットシーン中に終了しているので、次の雷撃戦の時間が少し早まっている調整
                if (script.HasFollowingSameScript) {
                    script.DelayAdjustment = battleParameter.DelayAdjustmentWhenCutSceneOrSank;
                }
                else {
                    script.DelayAdjustment = battleParameter.DelayAdjustmentWhenCutSceneOrSank;
                }

                ActivateSDShipsMoving(false);
                battleCameraController.StartCutsceneHitFocus(targetTr, actorTr, script.IsPlayerAction, isSank);
            }
            else if (isSank) {
                //船を沈める演出の時間が少し早まっている調整
                if (script.HasFollowingSameScript) {
                    // A sinking plain attack takes the same adjustment. Its sink focus starts
                    // later, in the hit callback.
                    script.DelayAdjustment = battleParameter.DelayAdjustmentWhenCutSceneOrSank;
                }
                else {
                    script.DelayAdjustment = battleParameter.DelayAdjustmentWhenCutSceneOrSank;
                }
            }

            sequence.AppendCallback(() =>
            {
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipBaseInfo(!script.IsPlayerAction, script.TargetIndex);

                // The sink focus for plain attacks starts here, and movement stays paused until
                // FinishFocus in the timer below restores it.
                if (isCutSceneAttack == false && isSank) {
                    ActivateSDShipsMoving(false);
                    battleCameraController.StartSankFocus(targetTr, actorTr, script.IsPlayerAction, true);
                }

                //相手に防御スキルを演出
                if (script.CounterShipSkillId > 0) {
                    // A counter ship skill shows its cut-in and charge effect on the target side,
                    // using the target ship's name.
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipSkillCutInForSD(!script.IsPlayerAction, script.CounterShipSkillId, script.TargetShip.Name);

                    var energyParticle = UnityEngine.Object.Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.ChargeEnergyParticlePrefab, targetTr, false);
                    energyParticle.localPosition = new Vector3(0, 0.1f, 0);
                }
            });

            switch (attackType) {
                case BattleSDAttackType.Cannon:
                case BattleSDAttackType.AirplaneBomb:
                    //着弾エフェクト再生
                    sequence.Append(attackEffect.GetCannonHitSequence(targetTr, script.IsMiss, script.IsCritical));
                    break;
                case BattleSDAttackType.Torpedo:
                    //着弾エフェクト再生
                    sequence.Append(attackEffect.GetTorpedoHitSequence(targetTr, script.IsMiss, script.IsCritical));
                    break;
                case BattleSDAttackType.DepthCharge:
                    //着弾エフェクト再生
                    sequence.Append(attackEffect.GetDepthChargeHitSequence(targetTr, script.IsMiss, script.IsCritical));
                    break;
                default:
                    break;
            }

            //船が沈むならカメラ揺らす
            if (isSank) {
                // For a sink the shake is queued, and DelayAdjustment drops by another 0.5 s now,
                // while the sequence is built and before dur is computed. For example, 0.8 becomes
                // 0.3.
                sequence.AppendCallback(() =>
                {
                    DOTween.Kill(worldCamera);
                    worldCamera.DOShakeRotation(1, 1, 10, 90, true).OnComplete(() =>
                    {
                        worldCamera.transform.localEulerAngles = Vector3.zero;
                    });
                });
                //次の解説再生においた間を少し潰す
                script.DelayAdjustment = script.DelayAdjustment - 0.5f;
            }

            //クリティカル解説
            if (script.IsCritical == true) {
                sequence.AppendCallback(() =>
                {
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowCritical(targetTr, null);
                });

                // A critical shows its banner and holds 0.5 s before the HP update.
                sequence.AppendInterval(0.5f);
            }

            //HP画像にエフェクトして減らす
            sequence.AppendCallback(() =>
            {
                // IsSurvived goes to both the HP update and the sink animation, and a survived
                // target is not marked dead later on.
                var dmgUIRectTr = SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateShipBaseInfoHP(!script.IsPlayerAction, script.TargetIndex, maxHp, currentHp, script.Damage, script.TargetUIEffectType, script.IsSurvived);

                //ダメージナンバー
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowDamage(dmgUIRectTr, true, script.Damage, script.IsMiss, script.IsCritical, script.DamageNumberType, null);

                if (script.IsMiss == false) {
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateSituationGauge(script.GetSituationRate());
                }

                // ログ
                var logList = BattleLogManager.GetAttackLogList(script);
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.AddBattleLogList(logList, true);

                // 被弾・轟沈時のボイス
                if (script.IsPlayerAction == false)
                {
                    // When the enemy acts, a hit on a surviving player ship plays a voice for its
                    // damage state, and a sink plays the sank voice. When the player acts, only an
                    // enemy sink has a voice. Misses play nothing.
                    if (isSank == false)
                    {
                        // ダメージを与えられた
                        if (script.IsMiss == false)
                        {
                            // The damage state uses HP after the hit. For example, max 100, before
                            // 60 and damage 20 call GetDamageState(100, 40).
                            var damageState = SingletonClass<BattleCommonUtility>.Instance.GetDamageState(maxHp, currentHp - script.Damage);
                            SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayDamagedVoice(script.TargetId, damageState); // 味方艦の小破・中破・大破時のボイス
                        }
                    }
                    else
                    {
                        SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlaySankVoice(); // 味方艦の轟沈時
                    }
                }
                else
                {
                    if (isSank == true)
                    {
                        SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayEnemySankVoice(); // 敵艦の轟沈時にボイス
                    }
                }
            });

            //船を沈める
            sequence.Append(attackEffect.GetSmokeAndSinkAnimation(script.TargetShip, targetTr, maxHp, currentHp, script.Damage, script.TargetUIEffectType, script.IsSurvived));

            //残存艦艇の死亡
            sequence.AppendCallback(() =>
            {
                // A ship is marked dead only when it sank and was not saved by the survive flag.
                if (isSank && script.IsSurvived == false) {
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateRemainingShipAsDead(!script.IsPlayerAction, script.TargetIndex);
                }
            });

            //動かないなら、複数回実行するスクリプトでのインターバルを再設定して、次の処理を実行
            sequence.Play();

            // The timer is the base delay plus the adjustment, with a minimum of 0.02 s. It counts
            // from now, not from the end of the sequence, so the next script can start while these
            // tweens still play. For example, base 1.5 and adjustment -0.8 give 0.7 s.
            float dur = battleParameter.DelayOfBattlePhasePlayNext + script.DelayAdjustment;

            if (dur <= 0) {
                dur = 0.02f;//タイマーのインターバルを0にするとExceptionが出るので
            }

            //コールバック代わりに、指定した時間後に対局を進める
            Observable.Timer(TimeSpan.FromSeconds(dur))
            .Subscribe(x =>
            {
                //一打で沈む場合は、カメラ解除を待つ
                if (isCutSceneAttack == true || isSank == true) {
                    // Cut-scene attacks and sinks wait for the camera to leave its focus, then
                    // resume fleet movement and play the next script.
                    battleCameraController.FinishFocus(battleParameter.DurationOfCameraFocusToTarget, () =>
                    {
                        ActivateSDShipsMoving(true);
                        PlayScript();
                    });
                }
                else {
                    PlayScript();
                }
            })
            .AddTo(this);
        }

        #endregion

        #region バトルフェーズ：回復

        /// <summary>
        /// 回復
        /// </summary>
        /// <param name="script"></param>
        private void PlayBattlePhaseHeal(BattlePhaseScript script)
        {
            //行動と行動ターゲットの艦艇
            var actorTr = script.IsPlayerAction ? playerShipTrList[script.ActorIndex] : enemyShipTrList[script.ActorIndex];

            //先に到達アニメが始まるので、時間ジャストから始まる回復を再生するのを少し前からにする
            var maxHp = script.ActorShip.MaxHp;
            // A heal uses the actor's own HP and passes -Heal as the damage value, so the bar goes
            // up.
            var currentHp = script.ActorShip.BeforeHp;
            var sequence = DOTween.Sequence();
            sequence.AppendCallback(() =>
            {
                //修復
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowCrewSkillWindow(
                    actorTr, 
                    script.IsPlayerAction,
                    script.CrewSkillId, 
                    script.CrewSkillUseCrewId, 
                    1);

                //艦艇情報を画面に出す
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipBaseInfo(script.IsPlayerAction, script.ActorIndex);

                // The first callback sets the adjustment to 0.2 minus the base delay, which makes
                // base plus adjustment 0.2 s wherever it is read after this callback.
                script.DelayAdjustment = -battleParameter.DelayOfBattlePhasePlayNext + 0.2f;
            });

            //修復の演出が再生されるため、ディレイ
            sequence.AppendInterval(1.0f);

            // The HP update comes 1 s after the crew-skill window. The heal number is shown as a
            // non-damage number.
            sequence.AppendCallback(() =>
            {
                var dmgUIRectTr = SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateShipBaseInfoHP(script.IsPlayerAction, script.ActorIndex, maxHp, currentHp, -script.Heal, script.ActorUIEffectType);

                //回復ナンバー
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowDamage(dmgUIRectTr, false, script.Heal, false, false, script.DamageNumberType, null);

                // ログ
                List<string> logList = new List<string>();
                // The log source is chosen by three separate flag checks, so the last true flag
                // wins. With no flag true, an empty list is logged.
                if (script.IsActionTypeHealCounter)
                {
                    logList = BattleLogManager.GetHealSkillLogList(script);
                }

                if (script.IsActionTypeHealSickCounter)
                {
                    logList = BattleLogManager.GetHealSickSkillLogList(script);
                }

                if (script.IsActionTypeSurvive)
                {
                    logList = BattleLogManager.GetSurviveSkillLogList(script);
                }

                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.AddBattleLogList(logList, false);
            });

            sequence.Play();

            // This timer runs on its own, apart from the 1 s sequence. When dur is under 1 s, the
            // next script starts before the heal number appears.
            float dur = battleParameter.DelayOfBattlePhasePlayNext + script.DelayAdjustment;

            if (dur <= 0) {
                dur = 0.02f;//タイマーのインターバルを0にするとExceptionが出るので
            }
            //コールバック代わりに、指定した時間後に対局を進める
            Observable.Timer(TimeSpan.FromSeconds(dur))
            .Subscribe(x =>
            {
                PlayScript();
            })
            .AddTo(this);
        }

        #endregion

        #region バトルフェーズ：毒ダメージ

        /// <summary>
        /// 毒ダメージ
        /// </summary>
        /// <param name="script"></param>
        private void PlayBattlePhaseSickDamage(BattlePhaseScript script)
        {
            //行動と行動ターゲットの艦艇
            var actorTr = script.IsPlayerAction ? playerShipTrList[script.ActorIndex] : enemyShipTrList[script.ActorIndex];

            //先に到達アニメが始まるので、時間ジャストから始まる回復を再生するのを少し前からにする
            var maxHp = script.ActorShip.MaxHp;
            var currentHp = script.ActorShip.BeforeHp;
            // A poison tick sinks with the same rule as an attack, applied to the acting ship's
            // own HP.
            var isSank = currentHp - script.Damage <= 0 && currentHp > 0;
            var sequence = DOTween.Sequence();
            // A sinking poison tick sets the adjustment to DelayAdjustmentWhenCutSceneOrSank plus
            // 2.5 before dur is computed, in line with the fixed 2.5 s lead-in below.
            if (isSank) {
                script.DelayAdjustment = battleParameter.DelayAdjustmentWhenCutSceneOrSank + 2.5f;
            }

            sequence.AppendInterval(2.50f);

            sequence.AppendCallback(() =>
            {
                //艦艇情報を画面に出す
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowShipBaseInfo(script.IsPlayerAction, script.ActorIndex);

                //毒ダメージ
                var dmgUIRectTr = SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateShipBaseInfoHP(script.IsPlayerAction, script.ActorIndex, maxHp, currentHp, script.Damage, script.ActorUIEffectType);

                //毒ダメージナンバー
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowDamage(dmgUIRectTr, true, script.Damage, script.IsMiss, script.IsCritical, script.DamageNumberType, null);

                // ログ
                var logList = BattleLogManager.GetSickDamageLogList(script);
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.AddBattleLogList(logList, true);

                // The sink focus targets the poisoned ship with no actor, and movement stays
                // paused until the timer's FinishFocus restores it.
                if (isSank) {
                    ActivateSDShipsMoving(false);
                    battleCameraController.StartSankFocus(actorTr, null, script.IsPlayerAction, true);
                }
            });

            //船を沈める
            sequence.Append(attackEffect.GetSmokeAndSinkAnimation(script.ActorShip, actorTr, maxHp, currentHp, script.Damage, script.ActorUIEffectType));

            sequence.AppendCallback(() =>
            {
                if (isSank) {
                    SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateRemainingShipAsDead(script.IsPlayerAction, script.ActorIndex);
                }
            });

            //動かないなら、複数回実行するスクリプトでのインターバルを再設定して、次の処理を実行
            sequence.Play();

            // When the ship does not sink, dur uses whatever adjustment the script already holds.
            float dur = battleParameter.DelayOfBattlePhasePlayNext + script.DelayAdjustment;

            if (dur <= 0) {
                dur = 0.02f;//タイマーのインターバルを0にするとExceptionが出るので
            }
            //コールバック代わりに、指定した時間後に対局を進める
            Observable.Timer(TimeSpan.FromSeconds(dur))
            .Subscribe(x =>
            {
                if (isSank == true) {
                    battleCameraController.FinishFocus(battleParameter.DurationOfCameraFocusToTarget, () =>
                    {
                        ActivateSDShipsMoving(true);
                        PlayScript();
                    });
                }
                else {
                    PlayScript();
                }
            })
            .AddTo(this);
        }

        /// <summary>
        /// 毒の自然回復
        /// </summary>
        /// <param name="script"></param>
        private void PlayBattlePhaseSickAutoHeal(BattlePhaseScript script)
        {
            // Poison recovery only raises the HP bar by Heal and logs it, with no number or
            // window. The next script follows after the base delay plus the script's adjustment.
            var maxHp = script.ActorShip.MaxHp;
            var currentHp = script.ActorShip.BeforeHp;
            var sequence = DOTween.Sequence();
            sequence.AppendCallback(() =>
            {
                //毒回復
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.UpdateShipBaseInfoHP(script.IsPlayerAction, script.ActorIndex, maxHp, currentHp, -script.Heal, script.ActorUIEffectType);

                // ログ
                var logList = BattleLogManager.GetHealSickSkillLogList(script);
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.AddBattleLogList(logList, false);
            });
            sequence.Play();

            float dur = battleParameter.DelayOfBattlePhasePlayNext + script.DelayAdjustment;

            if (dur <= 0) {
                dur = 0.02f;//タイマーのインターバルを0にするとExceptionが出るので
            }
            //コールバック代わりに、指定した時間後に対局を進める
            Observable.Timer(TimeSpan.FromSeconds(dur))
            .Subscribe(x =>
            {
                PlayScript();
            })
            .AddTo(this);
        }
        #endregion

        #endregion

        #region 離脱フェーズ

        /// <summary>
        /// 離脱フェーズを実行する
        /// </summary>
        /// <param name="script"></param>
        private void PlayEscapePhase(EscapePhaseScript script)
        {
            // Escape returns the camera to battle work and hides the UI. After 1 s it shows the
            // battle-end banner, whose callback continues to the next script.
            LHDebug.Log("■離脱フェーズ");

            battleCameraController.StartBattleCameraWork();
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ActivateUIItems(false);

            //指定した時間後に、バトル終了を表示して対局を進める
            this.DelayTime(1.0f)
            .Subscribe(x =>
            {
                SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ShowBattleEnd(() => {
                    PlayScript();
                });
            });
        }

        #endregion

        #region リザルトフェーズ

        /// <summary>
        /// リザルトフェーズを実行する
        /// </summary>
        /// <param name="script"></param>
        private void PlayResultPhase(BattleResultPhaseScript script)
        {
            LHDebug.Log("■リザルトフェーズ");

            // After a skip to result, ship visuals are brought to their final state: dead player
            // ships are hidden and living ones get smoke that matches their damage. The lists are
            // paired by index, so playerShipTrList must be at least as long as
            // PlayerBattleShipList.
            if (isBattleSkipped && script != null)
            {
                var shipList = script.PlayerBattleShipList;
                for (int i = 0; i < shipList.Count; i++)
                {
                    var ship = shipList[i];
                    var shipTr = playerShipTrList[i];
                    if (!ship.IsAlive())
                    {
                        shipTr.gameObject.SetActive(false);
                    }
                    else
                    {
                        //煙をだす
                        CreateSmoke(ship, shipTr);
                    }
                }
            }

            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.ActivateUIItems(false);

            //バトルスキップでシーン遷移している間に、タイムスケールがいじられている可能性があるので解除する
            if (Time.timeScale != 1) {
                // Time scale is forced back to 1 so the result presentation runs at normal speed.
                Time.timeScale = 1.0f;
            }

            // 達成したノルマの数に応じたボイスとBGMを再生
            var logic = SingletonClass<BattleModel>.Instance.LogicProcessor;
            // With no logic processor, neither the voice nor the BGM changes.
            if (logic != null)
            {
                // The voice depends on how many IsQuotaArray entries are true: 0 plays lose, 1 to
                // 4 narrow victory, 5 victory, and more than 5 nothing. Any nonzero count plays
                // the victory BGM. Zero stops the BGM and plays the lose sound.
                int clearedQuotaNum = logic.IsQuotaArray.ToList().Count(x => x == true);
                switch (clearedQuotaNum)
                {
                    case 0:
                        SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayLoseVoice();
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayNarrowVictoryVoice();
                        break;
                    case 5:
                        SingletonMonoBehaviour<BattleVoiceManager>.Instance.PlayVictoryVoice();
                        break;
                    default:
                        break;
                }

                if (clearedQuotaNum > 0)
                {
                    // 勝ち時のBGM
                    SingletonClass<BgmManager>.Instance.PlayBgm(BgmManager.BgmType.M09Victory);
                }
                else
                {
                    SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.StopBgm();
                    SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayLoseSound();
                }
            }

            // The result scene loads additively. When it completes, the result camera starts, the
            // result manager receives the script, and the enemy fleet is hidden. A load error is
            // only logged.
            VELBEVEX.AssetBundle.AssetLoader.LoadScene("Scenes/BattleResult", LoadSceneMode.Additive, (Scene s) =>
            {
                //リザルト用のカメラワーク
                battleCameraController.StartResultCameraWork();

                SingletonMonoBehaviour<BattleResultManager>.Instance.ApplyInformation(script);

                if (enemyShipsTr != null)
                {
                    enemyShipsTr.gameObject.SetActive(false);
                }
            },
                (AssetBundleException err) => { LHDebug.LogError(err); }
            );
        }
        #endregion

        /// <summary>
        /// スキップ
        /// </summary>
        private void SkipToBattlePhase()
        {
            // Moves currentIndex forward to the first Battle-phase script at or after it. If there
            // is none, the index stays where it is.
            for (int i = currentIndex; i < SingletonClass<BattleModel>.Instance.AnimationScriptList.Count; i++)
            {
                var animScript = SingletonClass<BattleModel>.Instance.AnimationScriptList[i];
                if (animScript.BattlePhase == BattlePhase.Battle)
                {
                    currentIndex = i;
                    break;
                }
            }
        }
        private void SkipToResultPhase()
        {
            // Does the same scan for the Result script and also sets isBattleSkipped. After that,
            // the pre-emptive callback stops recomputing the index, OnCutSceneFinished calls
            // PlayScript instead of replaying the attack, and PlayResultPhase syncs the ships.
            // With no Result script, nothing changes.
            for (int i = currentIndex; i < SingletonClass<BattleModel>.Instance.AnimationScriptList.Count; i++)
            {
                var animScript = SingletonClass<BattleModel>.Instance.AnimationScriptList[i];
                if (animScript.BattlePhase == BattlePhase.Result)
                {
                    currentIndex = i;
                    isBattleSkipped = true;
                    break;
                }
            }
        }
        #endregion

        #region SD演習カットシーン中の演出ON/OFFを行うメソッド

        /// <summary>
        /// SD演出中の演出全般をON/OFFする
        /// </summary>
        /// <param name="isValid"></param>
        private void SetSDBattleValid(bool isValid)
        {
            // ON/OFF切り替え項目：
            // メインカメラのGameObject
            mainCameraTr.gameObject.SetActive(isValid);

            // その他：SD演習UI
            SingletonMonoBehaviour<Marine.Battle.UI.BattleUIManager>.Instance.IsCutScene = !isValid;

            // その他
            ActivateSDShipsMoving(isValid);
        }
        #endregion

        /// <summary>
        /// 艦艇の移動をON/OFFする
        /// </summary>
        /// <param name="isActive"></param>
        private void ActivateSDShipsMoving(bool isActive)
        {
            // パラメータ切り替え：
            // ビームエフェクト、その他波のエフェクトなどの起動
            isPaused = !isActive;

            // Particles under each fleet root whose GameObject name contains Smoke or Water are
            // played or paused, except those whose own name contains ShipDown, which are left
            // alone. Play resumes a paused system, so this mirrors the isPaused flag set above.
            foreach(var particle in playerShipsTr.gameObject.Descendants().Where(x => x.name.Contains("Smoke") || x.name.Contains("Water")).OfComponent<ParticleSystem>()) {
                if (particle != null && particle.name.Contains("ShipDown") == false) {
                    if (isActive == true) {
                        particle.Play();
                    }
                    else {
                        particle.Pause();
                    }
                }
            }

            foreach (var particle in enemyShipsTr.gameObject.Descendants().Where(x => x.name.Contains("Smoke") || x.name.Contains("Water")).OfComponent<ParticleSystem>()) {
                if (particle != null && particle.name.Contains("ShipDown") == false) {
                    if (isActive == true) {
                        particle.Play();
                    }
                    else {
                        particle.Pause();
                    }
                }
            }
        }

        /// <summary>
        /// Resume callback registered with the cut-scene manager. It restores the SD view and
        /// movement, then either plays the hit of the script still at currentIndex as a cut-scene
        /// attack, or after a skip to result continues PlayScript from the index that skip set.
        /// Focus returns to the player fleet and the cut-scene models are removed.
        /// </summary>
        public void OnCutSceneFinished()
        {
            SetSDBattleValid(true);

            if (isBattleSkipped == false)
            {
                //カットシーンで減らしていたバトルフェーズのスクリプトを参照する
                var animScript = SingletonClass<BattleModel>.Instance.AnimationScriptList[currentIndex];
                // PlayBattlePhaseAttack schedules the next PlayScript with a timer. The increment
                // below runs first, synchronously, so that call reads the following script.
                PlayBattlePhaseAttack(animScript as BattlePhaseScript, true);

                //次のスクリプトに進めて、対局再開
                currentIndex++;
            }
            else
            {
                PlayScript();
            }

            SingletonMonoBehaviour<EnvironmentManager>.Instance.SetFocus(playerShipsTr, false);
            SingletonMonoBehaviour<BattleCutSceneManager>.Instance.RemoveModels();
        }

        /// <summary>
        /// 艦艇のトレイル
        /// </summary>
        /// <param name="isHighQuality"></param>
        private void SwitchAllShipsTrailParticles(bool isHighQuality)
        {
            // Every slot transform on both sides must carry a BattleShipObject, including slots
            // that hold no ship.
            foreach(var shipTr in playerShipTrList) {
                var shipObject = shipTr.GetComponent<BattleShipObject>();
                shipObject.SwitchTrailParticle(isHighQuality);
            }

            foreach (var shipTr in enemyShipTrList) {
                var shipObject = shipTr.GetComponent<BattleShipObject>();
                shipObject.SwitchTrailParticle(isHighQuality);
            }
        }

        /// <summary>
        /// TRansform情報からBattleShipModelを取得する
        /// </summary>
        /// <param name="shipTr"></param>
        /// <returns></returns>
        public BattleShipModel GetBattleShipModelFromTr(Transform shipTr)
        {
            // Returns the first BattleShipModel at or under the slot, or null when no model has
            // been created there.
            return shipTr.GetComponentInChildren<BattleShipModel>();
        }

        /// <summary>
        /// 煙の生成
        /// </summary>
        /// <param name="battleShip"></param>
        /// <param name="battleShipTr"></param>
        private void CreateSmoke(BattleLogicShipData battleShip, Transform battleShipTr)
        {
            // Direct children named Smoke are destroyed first, so repeated calls do not stack. The
            // new prefab is picked by the damage state from max and current HP and placed at (0,
            // 0.25, 0.2). Other states get no smoke.
            battleShipTr.gameObject.Children().Where(x => x.name.Contains("Smoke")).Destroy();

            var state = SingletonClass<BattleCommonUtility>.Instance.GetDamageState(battleShip.MaxHp, battleShip.Hp);
            Transform smoke = null;
            switch (state)
            {
                case BattleDamageState.LowDamaged:
                    {
                        smoke = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.SmallDamageSmokeParticlePrefab, battleShipTr, false);
                        smoke.localPosition = new Vector3(0, 0.25f, 0.2f);
                        break;
                    }
                case BattleDamageState.MediumDamaged:
                    {
                        smoke = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.MiddleDamageSmokeParticlePrefab, battleShipTr, false);
                        smoke.localPosition = new Vector3(0, 0.25f, 0.2f);
                        break;
                    }
                case BattleDamageState.HighDamaged:
                    {
                        smoke = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.LargeDamageSmokeParticlePrefab, battleShipTr, false);
                        smoke.localPosition = new Vector3(0, 0.25f, 0.2f);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// 対空電探発動
        /// </summary>
        /// <param name="onCompleted"></param>
        private void ShowElectoricRadarEffect(Action onCompleted)
        {
            // Calls the completion callback immediately and shows nothing.
            onCompleted();
        }

        /// <summary>
        /// サーチライト演出
        /// </summary>
        private void ShowSearchLightEffect()
        {
            if (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight())
            {
                for (int i = 0; i < playerShipTrList.Count; i++)
                {
                }
            }
        }

        private void OnDestroy()
        {
            // Unless the game is exiting, the additively loaded UI and result scenes are unloaded,
            // and the voice data and BGM cache are released.
            if (GameManager.IsExitGame == false)
            {
                VELBEVEX.AssetBundle.AssetLoader.UnloadScene("Scenes/" + "BattleUI", true);
                VELBEVEX.AssetBundle.AssetLoader.UnloadScene("Scenes/" + "BattleResult", true);

                SingletonMonoBehaviour<BattleVoiceManager>.Instance.Release();
                SingletonClass<BgmManager>.Instance.ClearCache();
            }
        }
    }
}
