/*
 * Previews battle cutscene camera work on dummy ships in a test scene. Once GameManager signals it
 * is initialized, the code loads the BattleUI scene additively with mock master data and loads a
 * ship through BattleAssetBundleLoader. When the ship loads, Initialize rebuilds the attacker,
 * receiver, center dummy and airplanes, then fills cutSceneCameraWorkList from the camera animator
 * asset according to the attacker's ship category. The play buttons run one cutscene or the whole
 * list inside a UI fade. PlayCutScene binds the camera controller's callbacks to the ship models
 * and swaps in the cutscene's animator, and its end handler cleans up and chains the next entry.
 * LateUpdate reads the same playing flags and start offset to shift the camera during playback;
 * otherwise drag, pinch and tap input steer the free camera.
 */
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using Marine.Battle;
using Marine.Battle.Logic;
using Marine.Battle.CameraWork;
using Marine.UnderwaterCutScene;
using Marine.AssetBundle.Excel;
using UniRx.Triggers;
using Marine.Environment;
using Marine.Battle.UI;
using Marine.ShipModelViewer;
using System.Collections.Generic;
using Marine.Battle.Model;
using System.Linq;
using VELBEVEX.AssetBundle;
using UnityEngine.SceneManagement;
using VELBEVEX;
using Marine.Weather;
using Marine.Skybox;

namespace Marine.Battle
{
    /// <summary>
    /// ダミー戦艦を使用してのカットシーンカメラ制御をテストするクラス
    /// </summary>
    public class BattleCutSceneCameraTestManager : MonoBehaviour
    {
        /// <summary>
        /// カットシーン再生用のデータ
        /// </summary>
        class CameraworkData
        {
            /// <summary>
            /// Pairs a cutscene type with an index into that type's camera work array in the
            /// animator asset. Initialize builds these entries, and the play-all chain reads them
            /// back in list order.
            /// </summary>
            public CameraworkData(BattleCutSceneType cutSceneType, int index)
            {
                CutSceneType = cutSceneType;
                Index = index;
            }

            public BattleCutSceneType CutSceneType { get; set; }
            public int Index { get; set; }
        }

        //-----------------------------------------------
        #region Internal Properties

        UniRx.Triggers.ObservableEventTrigger Trigger => trigger ?? (trigger = this.gameObject.AddComponent<UniRx.Triggers.ObservableEventTrigger>());

        #endregion // Internal Properties

        //-----------------------------------------------
        #region Fields

        [SerializeField]
        [Header("■攻撃側/被弾側艦のモデル番号 1:大和,2:ビスマルク...")]
        int attackerModelId = 1;
        /// <summary>
        /// Only the single-play button reads this and cutsceneIndex; play-all ignores both and
        /// walks cutSceneCameraWorkList instead.
        /// </summary>
        [SerializeField]
        [Header("■カットシーンタイプ")]
        BattleCutSceneType cutSceneType;
        /// <summary>
        /// Passed unchanged to GetAppropriateRuntimeAnimatorController, which turns -1, or any
        /// value at or past the array's length, into 0.
        /// </summary>
        [SerializeField]
        [Header("■何番目のカットシーンを再生するか（0スタート）")]
        int cutsceneIndex;

        [Space(100)]
        [Header("")]
        [SerializeField]
        List<BattleLogicShipData> battleShipList;          // 戦艦リスト
        [SerializeField]
        GameObject cameraWorkBase;                       // カメラの親のゲームオブジェクト
        [SerializeField]
        Transform attackerDummyShipTr;                  // 攻撃側艦の初期化用ダミー
        [SerializeField]
        Transform receiverDummyShipTr;                  // 迎撃・被弾側艦の初期化用ダミー
        /// <summary>
        /// Holds the BattleShipObject that Initialize recreates. Its position is also the base for
        /// the tap-chosen aim point in LateUpdate and the default environment focus.
        /// </summary>
        [SerializeField]
        Transform attackerShipTr;                       // 攻撃側艦
        [SerializeField]
        Transform receiverShipTr;                       // 迎撃・被弾側艦
        /// <summary>
        /// For most cutscene types this ship gets the same controller actions as the focus ship, so
        /// it mirrors the gun, torpedo and bomb reactions. PlayCutScene shifts its local position
        /// back by the camera start offset.
        /// </summary>
        [SerializeField]
        Transform centerDummyShipTr;                    // 中央のダミー艦
        /// <summary>
        /// Only decides whether Initialize recreates the center dummy's model. PlayCutScene looks
        /// up its BattleShipModel whatever this flag is.
        /// </summary>
        [Header("■中央のダミー艦を表示するか")]
        [SerializeField]
        bool isDisplayDummy = true;
        [Header("カメラのAnimator")]
        [SerializeField]
        Animator cameraAnimator;
        [SerializeField]
        Transform mainCameraTr;                         // MainCameraのトランスフォーム
        [SerializeField]
        Camera mainCamera;
        [SerializeField]
        Transform cameraAimTr;                          // カメラの向いてる位置の参照用トランスフォーム
        [SerializeField]
        Transform cameraPosTr;                          // 空のカメラ位置基準用トランスフォーム
        /// <summary>
        /// Source of every camera work array. Initialize reads the array lengths to build the play
        /// list, and GetAppropriateRuntimeAnimatorController picks entries from the arrays.
        /// </summary>
        [Header("カメラのAnimator管理ScriptableObject")]
        [SerializeField]
        BattleCutSceneCameraAnimatorScriptableObject cutSceneCameraAnimatorScriptableObject;
        /// <summary>
        /// Each airplane here is recreated with the fixed argument 11 whenever a ship model
        /// finishes loading.
        /// </summary>
        [SerializeField]
        BattleAirplaneObject[] airplaneArray;
        /// <summary>
        /// Indexed with a 1-based airplane number (number - 1) by the drop-bomb callback and by
        /// CrashAirplane. CrashAirplane attaches its effects to the first child of each base.
        /// </summary>
        [SerializeField]
        Transform[] airplaneBaseTrArray;
        [SerializeField]
        Transform[] bulletBaseTrArray;
        /// <summary>
        /// Parents for effects spawned through generateEffectAction, with the controller's base
        /// index selecting the parent. Start records their local positions so cutscene offsets can
        /// be measured from, and reset to, those values.
        /// </summary>
        [SerializeField]
        Transform[] effectBaseTrArray;
        [SerializeField]
        protected BattleEffectScriptableObject effectPrefabs;                   // エフェクトの配列
        /// <summary>
        /// Handed to BattleLogicMasterModel and also read directly for crew ids and voice types
        /// once the BattleUI scene has loaded.
        /// </summary>
        [SerializeField]
        BattleExcelMockData mockData;

        /// <summary>
        /// Hidden while a cutscene plays and shown again when it ends or cannot start.
        /// </summary>
        [SerializeField]
        RectTransform uiGroupTr;                       // UIの親トランスフォーム

        /// <summary>
        /// Initialize enables this and the play-all button after it rebuilds the cutscene list for
        /// a newly loaded ship.
        /// </summary>
        [SerializeField]
        Button playCutsceneButton;
        [SerializeField]
        Button playAllCutsceneButton;
        [Header("天候／時間ボタン")]
        [SerializeField]
        Button sunnyButton;
        [SerializeField]
        Button rainyButton;
        [SerializeField]
        Button snowyButton;
        [SerializeField]
        Button cloudyButton;
        [SerializeField]
        Button morningButton;
        [SerializeField]
        Button daytimeButton;
        [SerializeField]
        Button eveningButton;
        [SerializeField]
        Button nightButton;
        [SerializeField]
        Image panelImage;
        /// <summary>
        /// The first sheet maps a mesh id to a ship image id when the ship select window returns a
        /// choice.
        /// </summary>
        [SerializeField]
        ShipImageIdExcel shipImageIdExcel;
        [SerializeField]
        Button shipSelectButton;
        [SerializeField]
        DataSelectWindowPresenter shipSelectWindow;

        /// <summary>
        /// Backing field for Trigger, which adds an ObservableEventTrigger to this object the first
        /// time Trigger is read.
        /// </summary>
        UniRx.Triggers.ObservableEventTrigger trigger;
        //-----------------------------------------------


        SkyboxTime skyboxTime = SkyboxTime.Morning;
        /// <summary>
        /// SetWeatherAndTime combines this with skyboxTime. Each button changes one of the two
        /// fields and then reapplies both.
        /// </summary>
        WeatherKind weatherKind = WeatherKind.Sunny;


        /// <summary>
        /// Grows along Z at the same rate that cameraWorkBase drifts. The free camera adds it to
        /// cameraPosTr, so the camera keeps pace with the moving base.
        /// </summary>
        Vector3 traceCameraPos = Vector3.zero;

        /// <summary>
        /// カットシーン再生中かどうか
        /// </summary>
        bool isCutscenePlaying = false;

        /// <summary>
        /// すべてのカットシーンを再生中かどうか
        /// </summary>
        bool isAllCutscenePlaying = false;

        /// <summary>
        /// すべてのカットシーンを再生時、何番目のデータを再生中か
        /// </summary>
        int playingCutsceneIndex = 0;

        /// <summary>
        /// カットシーン再生中はMainCameraの位置やカメラのオブジェクト位置を補正するために記録しておく
        /// </summary>
        Vector3 cameraStartPosOnBattleShip = Vector3.zero;

        /// <summary>
        /// カットシーンにタップが当たらないように参照位置をAttackerまたはReceiverどちらのものにするか
        /// </summary>
        bool isRefPosAttacker = true;
        /// <summary>
        /// カットシーンで指定された位置の対象時（オブジェクトの場合はアニメーションの先頭、カメラ位置の場合は0）のX位置を参照しないかどうか
        /// この機能を使ってMainCameraの絶対位置にしないとMainCameraのアニメーションがカットシーンに使用できない（カメラが逆向きになっていたりするため）
        /// </summary>
        bool isRefPosIgnore = false;

        /// <summary>
        /// ダミーエフェクトの親が左上に行かないように位置を補正するためのフラグ（原因不明なので座標操作で対応）
        /// </summary>
        bool isRefEffectBase = false;

        /// <summary>
        /// ダミーエフェクトの親の初期位置（補正はこの位置からかける）
        /// </summary>
        Vector3[] effectBaseOrgPosArray;

        /// <summary>
        /// cameraStartPosOnBattleShipを操作しているときに、常にX座標を戻せば、
        /// 指定モーションに対応したカットシーンが表示されるが、
        /// 特定のカットシーンのみ位置補正を行わないといけないものがある
        /// → そのモーション名が入る
        /// </summary>
        string[] ignoreRefPosCutArray = null;

        //ここで座標を保持することで、
        //カメラの回転をしたりもしやすいはず
        Vector3 cameraDestPos;

        /// <summary>
        /// Offset from the attacker ship to the point the camera looks at. A short tap raycast sets
        /// it, and zero means the camera aims at the attacker itself.
        /// </summary>
        Vector3 cameraAimDiff = Vector3.zero;

        /// <summary>
        /// カットシーン再生データのリスト
        /// </summary>
        List<CameraworkData> cutSceneCameraWorkList = new List<CameraworkData>();
        /// <summary>
        /// Seconds since the last mouse press, accumulated by the tap handler. A release more than
        /// 0.25 s after the press is not handled as a tap.
        /// </summary>
        float timeSinceTapBegin;
        #endregion // Fields

        //-----------------------------------------------
        #region Private Method

        void Start()
        {
            // Everything else waits for GameManager's initialized event. The effect base positions
            // are captured now, before any cutscene moves them, because the end-of-cutscene reset
            // and the LateUpdate offsets are both measured from these values.
            GameManager.Instance.InitializedEvent += OnInitialized;
            effectBaseOrgPosArray = effectBaseTrArray.Select(x => x.localPosition).ToArray();
        }

        /// <summary>
        /// Fades out the transition, applies the default weather and time, starts the BattleUI load
        /// and the first ship load, and subscribes all buttons and input streams.
        /// </summary>
        void OnInitialized()
        {
            TransitionManager.FadeOut();
            SetWeatherAndTime();

            // The callback runs only after the additive scene load finishes, so the battle UI
            // calls inside it are made with that scene present.
            AssetLoader.LoadScene("Scenes/BattleUI", LoadSceneMode.Additive, _ =>
            {
                //UIアイテムを非表示にする
                BattleUIManager.Instance.ActivateUIItems(false);


                // The mock master data is set first. The crew icon list and voice list below come
                // from the crew rows of the same mock, one entry per row and in row order.
                BattleLogicMasterModel.Instance.SetMasterDataFromMock(mockData);
                //スキル音声をロード
                var crewMasterModel = BattleLogicMasterModel.Instance.CrewMasterList;
                var crewIdList =
                    mockData.CrewMasterData.param
                    .Select(x => x.MasterId)
                    .ToList();
                BattleUIManager.Instance.StartToLoadCrewIcon(crewIdList);

                var skillVoiceTypeList =
                    mockData.CrewMasterData.param
                    .Select(x => x.VoiceType)
                    .ToArray();
                BattleVoiceManager.Instance.LoadVoiceDataForDebug(skillVoiceTypeList);
            });

            // Loads the model chosen in the inspector. Initialize sets the play buttons enabled
            // once the asset has loaded.
            LoadShipModel(attackerModelId);

            //カットシーンプレビュー開始
            playCutsceneButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Each play is wrapped in a 0.5 s fade out. The cutscene starts inside the
                // fade-out callback, and a 0.5 s fade in then reveals it.
                var fadeOutTime = 0.5f;
                var fadeInTime = 0.5f;
                Marine.Battle.UI.BattleUIManager.Instance.DoFadeOut(fadeOutTime, () =>
                {
                    //-------------------------------------
                    PlayCutScene(cutSceneType, this.cutsceneIndex);

                    //-------------------------------------
                    Marine.Battle.UI.BattleUIManager.Instance.DoFadeIn(fadeInTime);
                });
            });
            //すべてのカットシーンをプレビュー再生開始
            playAllCutsceneButton.OnClickAsObservable().Subscribe(_ =>
            {
                var fadeOutTime = 0.5f;
                var fadeInTime = 0.5f;
                Marine.Battle.UI.BattleUIManager.Instance.DoFadeOut(fadeOutTime, () =>
                {
                    // Play-all restarts from the first entry. The end handler in PlayCutScene
                    // advances playingCutsceneIndex and starts the next entry. At least one entry
                    // is needed here; Initialize adds entries according to the attacker's
                    // category.
                    this.playingCutsceneIndex = 0;
                    this.isAllCutscenePlaying = true;
                    var cameraworkData = this.cutSceneCameraWorkList[playingCutsceneIndex];
                    PlayCutScene(cameraworkData.CutSceneType, cameraworkData.Index);
                    Marine.Battle.UI.BattleUIManager.Instance.DoFadeIn(fadeInTime);
                });
            });
            //Sunnyの名称のボタンを押したら、その天候にする
            sunnyButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                weatherKind = WeatherKind.Sunny;
                SetWeatherAndTime();
            });
            //Rainyの名称のボタンを押したら、その天候にする
            rainyButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                weatherKind = WeatherKind.Rain;
                SetWeatherAndTime();
            });
            //Snowyの名称のボタンを押したら、その天候にする
            snowyButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                weatherKind = WeatherKind.Snow;
                SetWeatherAndTime();
            });
            //Cloudyの名称のボタンを押したら、その天候にする
            cloudyButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                weatherKind = WeatherKind.Cloudy;
                SetWeatherAndTime();
            });
            //Morningの名称のボタンを押したら、その時間にする
            morningButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                skyboxTime = SkyboxTime.Morning;
                SetWeatherAndTime();
            });
            //Daytimeの名称のボタンを押したら、その時間にする
            daytimeButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                skyboxTime = SkyboxTime.Daytime;
                SetWeatherAndTime();
            });
            //Eveningの名称のボタンを押したら、その時間にする
            eveningButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                skyboxTime = SkyboxTime.Evening;
                SetWeatherAndTime();
            });
            //Nightの名称のボタンを押したら、その時間にする
            nightButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                skyboxTime = SkyboxTime.Night;
                SetWeatherAndTime();
            });



            // Opens the picker with two callbacks. The filter keeps a name only if a mesh prefab
            // loads from Resources at Ships/High/Mesh/{name}/{name}. The second callback loads the
            // chosen ship.
            shipSelectButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                this.shipSelectWindow.gameObject.SetActive(true);
                this.shipSelectWindow.Open(name =>
                {
                    var modelObj = Resources.Load<GameObject>($"Ships/High/Mesh/{name}/{name}");
                    return modelObj != null;
                }, name =>
                {
                    // Takes the image id of the first row whose MeshId equals the chosen name. If
                    // no row matches, FirstOrDefault gives the default id, and that value is still
                    // passed to LoadShipModel.
                    var shipImageId = shipImageIdExcel.sheets[0].list
                        .Where(x => x.MeshId == name)
                        .Select(x => x.Id)
                        .FirstOrDefault();
                    this.LoadShipModel(shipImageId);
                });
            });



            // cameraWorkBase moves forward along world Z by 0.2 units per second (2 × 0.1 ×
            // deltaTime), and traceCameraPos gains the same amount so the free camera follows. At
            // 60 fps that is about 0.0033 units per frame.
            var targetTr = cameraWorkBase.transform;
            cameraWorkBase.UpdateAsObservable().Subscribe(x =>
            {
                targetTr.position = targetTr.position + new Vector3(0f, 0f, 2f * Time.deltaTime * 0.1f);
                this.traceCameraPos = this.traceCameraPos + new Vector3(0f, 0f, 2f * Time.deltaTime * 0.1f);
            });

            // Seeds the tween target with the current camera base position before any drag or
            // pinch writes it. Pointer-down drags are accepted only while nothing plays and the
            // ship picker is closed.
            this.cameraDestPos = this.cameraPosTr.position;

            // カメラ移動用のイベント実装
            Trigger.OnPointerDownAsObservable().Where(x => !isCutscenePlaying && !isAllCutscenePlaying && !shipSelectWindow.gameObject.activeSelf)
            .Subscribe(pointerEventData =>
            {
                //押し始め
                OnPressed();
            });

            //カメラズーム用イベント実装
            var isDoubleFlowSubject = panelImage.UpdateAsObservable()
                .Where(_ => !isCutscenePlaying && !isAllCutscenePlaying)
                .Select(_ => VELBEVEX.InputManager.IsDoubleTap)
                .DistinctUntilChanged()
                .Where(isDoubleTap => isDoubleTap == true);

            // The double-tap stream emits only on the frame when IsDoubleTap turns true
            // (DistinctUntilChanged, then the filter). Each new two-finger contact therefore
            // starts one Pinch session, not one per frame.
            isDoubleFlowSubject.Subscribe(_ =>
            {
                Pinch();
            });

            // Shared by the closures below across frames. A release counts as a tap only within
            // 0.25 s of the press and when the pointer moved less than 10 pixels; a 200-unit
            // raycast from the camera then re-aims it.
            Vector3 touchBeginPoint = Vector3.zero;
            //タップ開始位置と終了位置が近ければ、
            //タップ座標からレイを出しオブジェクトに当たったかをチェックすることで照準を変えます。
            this.UpdateAsObservable()
                .Where(_ => !isCutscenePlaying && !isAllCutscenePlaying)
                .Subscribe(_ =>
                {
                    // Counts every frame while no cutscene plays and resets on each press, so it
                    // measures the press duration.
                    timeSinceTapBegin += Time.deltaTime;
                    //タップ開始
                    if (Input.GetMouseButtonDown(0))
                    {
                        touchBeginPoint = Input.mousePosition;
                        timeSinceTapBegin = 0f;
                    }
                    //タップ終了（離した）
                    if (Input.GetMouseButtonUp(0))
                    {
                        //タップのスピードが一定以下ならば
                        if (timeSinceTapBegin > 0.25f)
                        {
                            // A long press is left to the drag handler, and no raycast is made for
                            // it.
                            return;
                        }
                        var touchEndPoint = Input.mousePosition;
                        // Example: a press at (100,100) released at (106,105) has moved about 7.8
                        // pixels, which is under 10, so it re-aims. A 12-pixel move is treated as
                        // a drag or pinch and is ignored here.
                        if ((touchEndPoint - touchBeginPoint).magnitude < 10f) //scroll,pinching check
                        {
                            var ray = mainCamera.ScreenPointToRay(touchEndPoint);
                            Debug.DrawRay(ray.origin, ray.direction * 200);
                            RaycastHit hit;
                            // Only a hit within 200 units changes the aim. The offset is stored
                            // relative to the attacker, so LateUpdate keeps the aim point moving
                            // with the ship.
                            if (Physics.Raycast(ray, out hit, 200f))
                            {
                                //カメラの照準を変える
                                cameraAimDiff = hit.point - attackerShipTr.position;
                            }
                        }
                    }
                });

            //視点をAttackerに固定
            EnvironmentManager.Instance.SetFocus(attackerShipTr.transform);

            // Gives the picker the same image id table that the selection handler above searches.
            shipSelectWindow.Initialize(this.shipImageIdExcel);
        }


        /// <summary>
        /// 艦アセットバンドルのロード
        /// </summary>
        /// <param name="shipImageId"></param>
        void LoadShipModel(int shipImageId)
        {
            // Needs a BattleAssetBundleLoader on this same object. It requests the ship's bundle
            // together with the fixed array {1, 11} and calls Initialize only when loading
            // completes, so the ships are rebuilt only after their assets exist.
            var loader = this.gameObject.GetComponent<BattleAssetBundleLoader>();
            loader.LoadPrefabsFromAssetBundle(new[] { shipImageId }, new[] { 1, 11 }, () =>
            {
                this.Initialize(shipImageId);
            });
        }
        /// <summary>
        /// 艦アセットバンドルロード完了後の処理
        /// </summary>
        void Initialize(int shipImageId)
        {

            // Clears the camera offset so that switching models does not carry over the previous
            // cutscene's start position.
            this.cameraStartPosOnBattleShip = Vector3.zero;
            //ローディング用の初期化ダミー
            if (attackerDummyShipTr != null)
            {
                // The loading dummies are destroyed on the first load. On later loads, Unity's
                // destroyed-object null check makes these references compare as null, so Destroy
                // is skipped.
                GameObject.Destroy(attackerDummyShipTr.gameObject);
            }
            if (receiverDummyShipTr != null)
            {
                GameObject.Destroy(receiverDummyShipTr.gameObject);
            }

            // Removes the camera's controller so no earlier cutscene animation keeps driving it
            // while the models are rebuilt.
            cameraAnimator.runtimeAnimatorController = null;
            cameraAnimator.enabled = true;

            //プレビュー用戦艦のモデルを生成
            BattleShipObject battleShipModel = attackerShipTr.GetComponent<BattleShipObject>();           // 艦オブジェクト格納用変数
            // The attacker and the receiver are both built from the same ship image id, so every
            // preview shows the ship facing a copy of itself.
            battleShipModel.Recreate(shipImageId, true);                                           // 戦艦アセットロード

            //プレビュー用迎撃艦のモデルを生成
            BattleShipObject enemyShipModel = receiverShipTr.GetComponent<BattleShipObject>();          // 艦オブジェクト格納用変数
            enemyShipModel.Recreate(shipImageId, true);                                           // 戦艦アセットロード

            //中央のダミー艦(Enemyの砲撃を表現するため攻撃側を攻撃するためのカットシーンのため必要)のモデルを生成
            if (isDisplayDummy)
            {
                BattleShipObject centerDummyShipModel = centerDummyShipTr.GetComponent<BattleShipObject>();          // 艦オブジェクト格納用変数
                centerDummyShipModel.Recreate(shipImageId, true);                                           // 戦艦アセットロード
            }

            //航空機も
            foreach (var airplane in this.airplaneArray)
            {
                // The airplanes are rebuilt on every ship load, whatever the ship category.
                airplane.Recreate(11);
            }

            //ロード完了
            Observable.NextFrame()
                .Subscribe(_ =>
                {
                    // Runs one frame after the Recreate calls and reads the newly created model
                    // from under attackerShipTr.
                    var attackerShipModel = this.attackerShipTr.GetComponentInChildren<BattleShipModel>();
                    // The list is rebuilt from scratch on every model load, so play-all always
                    // matches the current ship.
                    this.cutSceneCameraWorkList.Clear();
                    // For a surface category the list holds cannon entries (if the ship has
                    // turrets), then destroyer torpedo entries (if it has torpedo mounts), then
                    // air bomb entries. For example, 3 cannon, 2 torpedo and 4 bomb camera works
                    // give 9 entries in that order. Categories without a case add nothing.
                    switch (attackerShipModel.Category)
                    {
                        case KindOfShip.BattleShip:
                        case KindOfShip.Cruiser:
                        case KindOfShip.Carrier:
                        case KindOfShip.Destoryer:
                            if (attackerShipModel.IsCannonShootable())
                            {
                                for (int i = 0; i < this.cutSceneCameraAnimatorScriptableObject.CannonAttackCameraWorkArray.Length; i++)
                                {
                                    this.cutSceneCameraWorkList.Add(new CameraworkData(BattleCutSceneType.CannonAttack, i));
                                }
                            }
                            else
                            {
                                // Without turrets the cannon entries are skipped, and play-all
                                // still runs the remaining entries.
                                Debug.LogError("●TURRETメッシュがないので砲撃カットシーンは再生されません");
                            }
                            if (attackerShipModel.IsTorpedoShootableNotSubmarine())
                            {
                                for (int i = 0; i < this.cutSceneCameraAnimatorScriptableObject.DestroyShipTorpedoAttackCameraWorkArray.Length; i++)
                                {
                                    this.cutSceneCameraWorkList.Add(new CameraworkData(BattleCutSceneType.DestroyShipTorpedoAttack, i));
                                }
                            }
                            else
                            {
                                Debug.LogError("●SUMメッシュがないので雷撃カットシーンは再生されません");
                            }
                            // Bomb entries are added for every category in this group, whatever
                            // weapons the ship has.
                            for (int i = 0; i < this.cutSceneCameraAnimatorScriptableObject.AirplaneBombAttackCameraWorkArray.Length; i++)
                            {
                                this.cutSceneCameraWorkList.Add(new CameraworkData(BattleCutSceneType.AirplaneBombAttack, i));
                            }
                            break;
                        // An AirCarrier gets only the bomb entries.
                        case KindOfShip.AirCarrier:
                            for (int i = 0; i < this.cutSceneCameraAnimatorScriptableObject.AirplaneBombAttackCameraWorkArray.Length; i++)
                            {
                                this.cutSceneCameraWorkList.Add(new CameraworkData(BattleCutSceneType.AirplaneBombAttack, i));
                            }
                            break;
                        // A Submarine gets only submarine torpedo entries. The three counter types
                        // are never added to this list, so only the single-play button can reach
                        // them.
                        case KindOfShip.Submarine:
                            for (int i = 0; i < this.cutSceneCameraAnimatorScriptableObject.SubmarineTorpedoAttackCameraWorkArray.Length; i++)
                            {
                                this.cutSceneCameraWorkList.Add(new CameraworkData(BattleCutSceneType.SubmarineTorpedoAttack, i));
                            }
                            break;
                    }
                    // Enabling the buttons here ties both play paths to a finished, rebuilt list.
                    this.playCutsceneButton.enabled = true;
                    this.playAllCutsceneButton.enabled = true;
                }).AddTo(this.gameObject);
        }

        /// <summary>
        /// 天候、時間帯の設定
        /// </summary>
        void SetWeatherAndTime()
        {
            // Always uses the ocean field, with the time and weather currently held in the two
            // fields.
            EnvironmentManager.Instance.Setup(this.skyboxTime, this.weatherKind, Marine.Environment.Field.FieldType.Ocean);
        }

        /// <summary>
        /// カットシーンを再生する
        /// </summary>
        /// <param name="cutSceneType"></param>
        /// <param name="cutsceneIndex"></param>
        void PlayCutScene(BattleCutSceneType cutSceneType, int cutsceneIndex)
        {
            // Needs a BattleCutSceneCameraAnimatorController on the camera animator's object. Its
            // action fields are filled here for the chosen type before the cutscene's animator
            // controller is assigned.
            var ctrl = cameraAnimator.GetComponent<BattleCutSceneCameraAnimatorController>();

            // Set first so the input streams and LateUpdate treat the camera as cutscene-driven,
            // and the start offset is cleared until it is resolved below.
            this.isCutscenePlaying = true;
            this.cameraStartPosOnBattleShip = Vector3.zero;
            this.uiGroupTr.gameObject.SetActive(false);

            Marine.Battle.Model.BattleShipModel focusShipModel = null;

            // The receiver and center dummy models are looked up for every type, because several
            // cases bind actions on them.
            var receiverShipModel = this.receiverShipTr.GetComponentInChildren<Marine.Battle.Model.BattleShipModel>();
            var centerDummyShipModel = this.centerDummyShipTr.GetComponentInChildren<Marine.Battle.Model.BattleShipModel>();


            int shipId = 2061135;
            int skillKind = 1;
            int cutInId = 0;
            // Shows the cut-in with fixed values for the ship id, skill kind and cut-in id; only
            // the cutscene type changes between calls.
            BattleUIManager.Instance.ShowCutInForCutScene(shipId, skillKind, cutSceneType, cutInId);

            //カットイン内の艦隊提督を表示する
            ctrl.showCrewAction = BattleUIManager.Instance.ShowCrewCutInForCutScene;

            //カットイン内の艦隊提督を非表示にする
            ctrl.hideCrewAction = BattleUIManager.Instance.HideCrewCutInForCutScene;
            // Each case picks the focus ship and assigns the controller's actions with '=', which
            // replaces bindings from an earlier cutscene. It then uses '+=' to add the center
            // dummy so it mirrors the focus ship. Actions that a case does not assign keep
            // whatever an earlier call set.
            switch (cutSceneType)
            {
                //自分の砲撃
                case BattleCutSceneType.CannonAttack:
                    // Cannon attack: the attacker turns its gun mounts and fires, and the dummy
                    // does the same.
                    focusShipModel = attackerShipTr.GetComponentInChildren<Marine.Battle.Model.BattleShipModel>();
                    ctrl.rotateCannonAction = focusShipModel.RotateGunMount;
                    ctrl.shootCannonAction = focusShipModel.ShootCannon;

                    ctrl.rotateCannonAction += centerDummyShipModel.RotateGunMount;
                    ctrl.shootCannonAction += centerDummyShipModel.ShootCannon;
                    break;

                //敵の航空機爆撃
                case BattleCutSceneType.AirplaneBombAttack:
                    // Bomb attack focuses the receiver, which takes the bomb damage alongside the
                    // dummy.
                    focusShipModel = receiverShipTr.GetComponentInChildren<Marine.Battle.Model.BattleShipModel>();
                    ctrl.damagedByBombAction = focusShipModel.DamagedByBomb;
                    ctrl.damagedByBombAction += centerDummyShipModel.DamagedByBomb;
                    break;

                //自分の戦艦の雷撃
                case BattleCutSceneType.SubmarineTorpedoAttack:
                    // Underwater mode starts before the attacker and dummy are told to dive.
                    SetUnderWaterMode(true);

                    focusShipModel = attackerShipTr.GetComponentInChildren<Marine.Battle.Model.BattleShipModel>();
                    ctrl.shootTorpedoSSAction = focusShipModel.ShootTorpedoSS;
                    ctrl.shootTorpedoSUM01SSAction = focusShipModel.ShootTorpedoSUM01SS;
                    ctrl.openTorpedoLidSSAction = focusShipModel.OpenTorpedoLidSS;

                    // Both the attacker and the dummy are asked to dive; the method name says this
                    // applies only if the ship is a submarine.
                    attackerShipTr.GetComponent<BattleShipObject>().DiveIntoWaterIfSubmarine();

                    ctrl.shootTorpedoSSAction += centerDummyShipModel.ShootTorpedoSS;
                    centerDummyShipTr.GetComponent<BattleShipObject>().DiveIntoWaterIfSubmarine();
                    break;
                //自分の戦艦の雷撃、攻撃側が沈むタイプ
                case BattleCutSceneType.DestroyShipTorpedoAttack:
                    focusShipModel = attackerShipTr.GetComponentInChildren<Marine.Battle.Model.BattleShipModel>();
                    ctrl.rotateTorpedoMountAction = focusShipModel.RotateTorpedoMount;
                    ctrl.shootTorpedoDDAction = focusShipModel.ShootTorpedoDD;
                    ctrl.shootTorpedoSUM01DDAction = focusShipModel.ShootTorpedoSUM01DD;
                    // The receiver sinks while the attacker fires. In this type the dummy mirrors
                    // the mount rotation and the shot but not the sinking.
                    ctrl.sinkByTorpedoAction = receiverShipModel.SinkByTorpedo;

                    ctrl.rotateTorpedoMountAction += centerDummyShipModel.RotateTorpedoMount;
                    ctrl.shootTorpedoDDAction += centerDummyShipModel.ShootTorpedoDD;
                    break;

                //敵の航空機による対空カットイン
                case BattleCutSceneType.AntiAirGunCounter:
                    // Anti-air counter: the airplanes are shot down through CrashAirplane, and the
                    // dummy gets no bindings.
                    focusShipModel = attackerShipTr.GetComponentInChildren<Marine.Battle.Model.BattleShipModel>();
                    ctrl.rotateAntiAirGunAction = focusShipModel.RotateAntiAirGun;
                    ctrl.shootAntiAirGunAction = focusShipModel.ShootAntiAirGun;
                    ctrl.airplaneCrashAction = CrashAirplane;
                    break;
                //敵の戦艦による砲撃カットイン
                case BattleCutSceneType.CannonCounter:
                    // Cannon counter: the attacker both takes bomb damage and fires back, and the
                    // dummy mirrors all three actions.
                    focusShipModel = attackerShipTr.GetComponentInChildren<Marine.Battle.Model.BattleShipModel>();
                    ctrl.damagedByBombAction = focusShipModel.DamagedByBomb;
                    ctrl.rotateCannonAction = focusShipModel.RotateGunMount;
                    ctrl.shootCannonAction = focusShipModel.ShootCannon;

                    ctrl.damagedByBombAction += centerDummyShipModel.DamagedByBomb;
                    ctrl.rotateCannonAction += centerDummyShipModel.RotateGunMount;
                    ctrl.shootCannonAction += centerDummyShipModel.ShootCannon;
                    break;
                //敵の駆逐艦による雷撃カットイン
                case BattleCutSceneType.TorpedoCounter:
                    // Torpedo counter: unlike the destroy-ship torpedo case, the dummy here also
                    // sinks along with the receiver.
                    focusShipModel = attackerShipTr.GetComponentInChildren<Marine.Battle.Model.BattleShipModel>();
                    ctrl.damagedByBombAction = focusShipModel.DamagedByBomb;
                    ctrl.rotateTorpedoMountAction = focusShipModel.RotateTorpedoMount;
                    ctrl.shootTorpedoDDAction = focusShipModel.ShootTorpedoDD;
                    ctrl.shootTorpedoSUM01DDAction = focusShipModel.ShootTorpedoSUM01DD;
                    ctrl.sinkByTorpedoAction = receiverShipModel.SinkByTorpedo;

                    ctrl.damagedByBombAction += centerDummyShipModel.DamagedByBomb;
                    ctrl.rotateTorpedoMountAction += centerDummyShipModel.RotateTorpedoMount;
                    ctrl.shootTorpedoDDAction += centerDummyShipModel.ShootTorpedoDD;
                    ctrl.sinkByTorpedoAction += centerDummyShipModel.SinkByTorpedo;
                    break;
            }


            // The focus ship gets the main camera, and its turrets and torpedo mounts are reset
            // before the animation starts.
            if (focusShipModel != null)
            {
                focusShipModel.SetMainCamera(this.mainCamera);
                focusShipModel.ResetTurretAndSumRotation();
            }
            if (receiverShipModel != null)
            {
                receiverShipModel.SetMainCamera(this.mainCamera);
            }
            // A type without a case, or a missing model, leaves focusShipModel null. The flags and
            // UI are restored and nothing plays.
            if (focusShipModel == null)
            {
                this.isCutscenePlaying = false;
                this.uiGroupTr.gameObject.SetActive(true);
                return;
            }
            //視点を再度Attackerに固定
            EnvironmentManager.Instance.SetFocus(focusShipModel.transform);

            // The controller passes a base index and an effect number. An effect number with no
            // prefab spawns nothing; a found prefab is parented to that base and centered on it.
            ctrl.generateEffectAction = (baseIndex, effectNumber) =>
            {
                var effect = this.effectPrefabs.GetPrefabByNumber(effectNumber);
                if (effect != null)
                {
                    var omateEffect = Instantiate(effect, this.effectBaseTrArray[baseIndex]);
                    omateEffect.localPosition = Vector3.zero;
                }
            };
            // Removes every effect under one base, chosen by the same index that
            // generateEffectAction uses.
            ctrl.destroyEffectAction = (baseIndex) =>
            {
                this.effectBaseTrArray[baseIndex].gameObject.Children().Destroy();
            };

            // Airplane numbers are 1-based and 0 is ignored, so airplane number 3 uses
            // airplaneBaseTrArray[2].
            ctrl.dropBombAction = airplaneNumber =>
            {
                if (airplaneNumber == 0)
                {
                    return;
                }
                var airplaneBase = airplaneBaseTrArray[airplaneNumber - 1];
                var airplane = airplaneBase.GetComponentInChildren<BattleAirplaneObject>();
                airplane.DropBomb();
            };

            // For the type whose enum value is 0, the method stops here. The actions are bound,
            // but no animator controller is assigned and no end handler is subscribed.
            if ((int)cutSceneType == 0)
            {
                return;
            }

            // Every type that reaches this point has a case in both switches, so a camera work
            // entry comes back, with its index adjusted as described in that method.
            var cutSceneWork = this.GetAppropriateRuntimeAnimatorController(cutSceneType, cutsceneIndex);
            cameraAnimator.runtimeAnimatorController = cutSceneWork.AnimatorController;
            var cameraStartPos = cutSceneWork.CameraPos;
            var objectPos = cutSceneWork.ObjectPos;
            //カメラワークの位置決め処理 
            if (string.IsNullOrEmpty(cameraStartPos) == false)
            {
                //カメラ開始位置が指定されていれば、指定された位置を参照する
                var currentPos = focusShipModel.NullObjectInfo.GetCameraPosByName(cameraStartPos);
                // The camera start is resolved in this order: a named camera position on the ship,
                // then a descendant object with that name, or the named object position when no
                // camera position name is given. A zero result counts as not found; if nothing
                // resolves, the offset stays zero and LateUpdate applies no correction.
                if (currentPos != Vector3.zero)
                {
                    cameraStartPosOnBattleShip = currentPos;
                }
                else
                {
                    // Searches all descendants for an exact name match and takes the first one.
                    // Its local position is relative to its own parent, not necessarily to the
                    // ship.
                    var obj = focusShipModel.gameObject.Descendants().Where(x => x.name.Equals(cameraStartPos)).FirstOrDefault();
                    if (obj != null)
                    {
                        cameraStartPosOnBattleShip = obj.transform.localPosition;
                    }
                }
            }
            else if (string.IsNullOrEmpty(objectPos) == false)
            {
                // The object position is only used when the camera work gives no camera start
                // name.
                var targetObj = focusShipModel.GetAppropriateObjectPos(objectPos);
                if (targetObj != null)
                {
                    cameraStartPosOnBattleShip = targetObj.transform.localPosition;
                }
            }

            //カットシーンにタップが当たらないように参照位置をAttackerまたはReceiverどちらのものにするか
            this.isRefPosAttacker = cutSceneWork.IsRefPosAttacker;
            //ダミーエフェクトの親が左上に行かないようにするため補正対象とするかどうか
            this.isRefEffectBase = cutSceneWork.IsRefEffectBase;
            //カットシーンで指定された位置の対象時（オブジェクトの場合はアニメーションの先頭、カメラ位置の場合は0）のX位置を参照しないかどうか
            this.ignoreRefPosCutArray = cutSceneWork.IgnoreRefPosCutArray;

            //キットシーン終了
            cameraAnimator.EndAsObservable().Subscribe(_ =>
            {
                //-------------------------------------
                BattleUIManager.Instance.HideCrewCutInForCutScene();
                // The end handler hides the crew cut-in, fades out for 0.5 s, and cleans up and
                // resets state inside the fade callback before fading back in. The focus goes back
                // to the attacker outside that callback.
                var fadeOutTime = 0.5f;
                var fadeInTime = 0.5f;
                Marine.Battle.UI.BattleUIManager.Instance.DoFadeOut(fadeOutTime, () =>
                {

                    //執拗にエフェクトを削除
                    foreach (var baseTr in this.effectBaseTrArray)
                    {
                        // Removes every spawned effect under every base, including effects that no
                        // destroy action reached, then moves each base back to the position
                        // recorded in Start.
                        baseTr.gameObject.Children().Destroy();
                    }
                    for (int i = 0; i < this.effectBaseTrArray.Length; ++i)
                    {
                        // Both arrays line up index for index because Start built the positions
                        // from effectBaseTrArray.
                        this.effectBaseTrArray[i].localPosition = this.effectBaseOrgPosArray[i];
                    }
                    focusShipModel.DoIdle();
                    // Underwater mode is turned off after every cutscene, not only the submarine
                    // one.
                    SetUnderWaterMode(false);

                    //ここでアニメーションコントローラを除去しないと、同じキットシーンカメラを再生できない問題が発生（canPlayUnderWaterCutScene の変更を検知できないみたい）
                    this.cameraAnimator.runtimeAnimatorController = null;

                    //カットシーン再生中フラグを解除
                    this.isCutscenePlaying = false;
                    // The UI and the flag are restored before chaining, and the next PlayCutScene
                    // call hides them again.
                    this.uiGroupTr.gameObject.SetActive(true);

                    // In play-all mode the next entry starts directly from this callback, inside
                    // the same fade, and the mode ends after the last entry. Example: with 9
                    // entries, finishing index 8 raises the index to 9, which is not below 9, so
                    // play-all stops.
                    if (this.isAllCutscenePlaying)
                    {
                        this.playingCutsceneIndex++;
                        if (this.playingCutsceneIndex < this.cutSceneCameraWorkList.Count)
                        {
                            var cameraworkData = this.cutSceneCameraWorkList[playingCutsceneIndex];
                            PlayCutScene(cameraworkData.CutSceneType, cameraworkData.Index);
                        }
                        else
                        {
                            this.isAllCutscenePlaying = false;
                        }
                    }

                    // The sailing sound is stopped at the end of each cutscene, before the fade
                    // in.
                    SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.StopSailingSound();
                    Marine.Battle.UI.BattleUIManager.Instance.DoFadeIn(fadeInTime);
                });

                EnvironmentManager.Instance.SetFocus(attackerShipTr.transform);
            });

            //特定のカメラワークにセットしている座標値はカットシーンを再生しながら変動するため
            //cameraAnimatorがその変動後の座標基準でカットシーンを再生してしまい、
            //カットシーンを再生し始めた位置（変動前の座標）にカメラのオブジェクトが戻ってしまわなくなる
            //そのほんの一瞬の挙動を防ぐためのもの（ignoreRefPositionがtrueのときのみ、カメラワーク座標設定を無視する）
            var behav = cameraAnimator.GetBehaviour<UniRx.Triggers.ObservableStateMachineTrigger>();
            // Applies only when the animator carries an ObservableStateMachineTrigger behaviour.
            // On each state entry, isRefPosIgnore is recalculated and is true only while the
            // entered state's name is in the cutscene's ignore list.
            if (behav != null)
            {
                behav.OnStateEnterAsObservable().Subscribe(x =>
                {
                    this.isRefPosIgnore = false;
                    if (ignoreRefPosCutArray != null)
                    {
                        foreach (var motionName in ignoreRefPosCutArray)
                        {
                            if (x.StateInfo.IsName(motionName))
                            {
                                isRefPosIgnore = true;
                                break;
                            }
                        }
                    }
                });
            }


            //再生開始位置は後から戻すので、戻すときのカメラのオブジェクト動作に影響が出ないように先に戻しておく
            centerDummyShipTr.localPosition = centerDummyShipTr.localPosition - this.cameraStartPosOnBattleShip;
        }

        /// <summary>
        /// 毎フレームの更新
        /// </summary>
        void LateUpdate()
        {
            // The aim point follows the attacker every frame, during cutscenes too, and keeps the
            // tap-chosen offset.
            this.cameraAimTr.position = this.attackerShipTr.position + this.cameraAimDiff;
            // カットシーンを再生中であれば位置調整
            if (this.isCutscenePlaying || this.isAllCutscenePlaying)
            {
                // With no resolved start offset, the animator's own camera motion is left alone.
                // Otherwise, each frame the camera's current local position gets the offset added,
                // plus 40 units toward negative X for an attacker reference or positive X for a
                // receiver reference.
                if (cameraStartPosOnBattleShip != Vector3.zero)
                {
                    //特定条件でX座標の参照を解除するので、再生中どこかでtrueになっていれば、先に処理して抜ける
                    if (isRefPosIgnore)
                    {
                        // While the current state is in the ignore list, neither the camera nor
                        // the effect bases are shifted this frame.
                        return;
                    }

                    //カメラのX座標を調整すると、カメラの相対位置が変わったように機能してしまい、カットシーンがズレてしまう
                    mainCameraTr.localPosition = mainCameraTr.localPosition + cameraStartPosOnBattleShip + new Vector3(isRefPosAttacker ? -40 : 40, 0, 0);

                    // Example: with a start offset of (5, 2, 0) and an attacker reference, each
                    // base is placed at its recorded position plus (-35, 2, 0); a receiver
                    // reference gives plus (45, 2, 0).
                    if (isRefEffectBase)
                    {
                        for (int i = 0; i < this.effectBaseTrArray.Length; ++i)
                        {
                            // This applies the same offset as the camera, from each base's
                            // starting position, so the effects stay aligned with the shifted
                            // camera. It applies only to cutscenes that set IsRefEffectBase.
                            this.effectBaseTrArray[i].localPosition = this.effectBaseOrgPosArray[i] + cameraStartPosOnBattleShip + new Vector3(isRefPosAttacker ? -40 : 40, 0, 0);
                        }
                    }
                }
            }
            else
            {
                // Free camera: it looks at the aim point from the tweened base position plus the
                // accumulated forward drift.
                this.mainCameraTr.LookAt(this.cameraAimTr);
                this.mainCameraTr.position = this.cameraPosTr.position + this.traceCameraPos;
            }

        }

        /// <summary>
        /// 遠隔爆撃カットインの際に自機を墜落させる
        /// </summary>
        /// <param name="number"></param>
        void CrashAirplane(int number)
        {
            // Only numbers 1 to 5 are accepted and map to airplaneBaseTrArray[number - 1]; any
            // other number is ignored. For example, 2 uses the second base.
            if (number <= 0 || number >= 6)
            {
                return;
            }
            // The effects attach to the base's first child, so each base needs at least one child.
            var airplaneTr = airplaneBaseTrArray[number - 1].GetChild(0);

            // The hit effect appears immediately and the crash effect one second later. Both are
            // parented to the airplane and centered on it, so they move with it.
            var seq = DOTween.Sequence();

            seq.AppendCallback(() =>
            {
                //被弾ヒット
                var omateEffect = Instantiate(this.effectPrefabs.BombParticlePrefab, airplaneTr, false);
                omateEffect.localPosition = Vector3.zero;
            });
            seq.AppendInterval(1f);
            seq.AppendCallback(() =>
            {
                //撃墜
                var omateEffect = Instantiate(this.effectPrefabs.AirplaneCrashParticlePrefab, airplaneTr, false);
                omateEffect.localPosition = Vector3.zero;
            });
            // The sequence runs on its own after this call returns, and nothing here waits for it.
            seq.Play();
        }

        /// <summary>
        /// カットシーンの状態変化を設定するAniamtorStateMachineを適用させる
        /// </summary>
        /// <param name="cutSceneType"></param>
        /// <returns></returns>
        private BattleCutSceneCameraWorkInfo GetAppropriateRuntimeAnimatorController(BattleCutSceneType cutSceneType, int skillIndex)
        {
            // -1 maps to the first camera work. Each case also sends any index at or past its
            // array's length back to 0, so index 5 with a 3-entry array plays entry 0. Other
            // negative values are not changed.
            if (skillIndex == -1)
            {
                skillIndex = 0;
            }
            switch (cutSceneType)
            {
                case BattleCutSceneType.CannonAttack:
                    if (skillIndex >= this.cutSceneCameraAnimatorScriptableObject.CannonAttackCameraWorkArray.Length)
                    {
                        skillIndex = 0;
                    }
                    return this.cutSceneCameraAnimatorScriptableObject.CannonAttackCameraWorkArray[skillIndex];
                case BattleCutSceneType.AirplaneBombAttack:
                    if (skillIndex >= this.cutSceneCameraAnimatorScriptableObject.AirplaneBombAttackCameraWorkArray.Length)
                    {
                        skillIndex = 0;
                    }
                    return this.cutSceneCameraAnimatorScriptableObject.AirplaneBombAttackCameraWorkArray[skillIndex];
                case BattleCutSceneType.SubmarineTorpedoAttack:
                    if (skillIndex >= this.cutSceneCameraAnimatorScriptableObject.SubmarineTorpedoAttackCameraWorkArray.Length)
                    {
                        skillIndex = 0;
                    }
                    return this.cutSceneCameraAnimatorScriptableObject.SubmarineTorpedoAttackCameraWorkArray[skillIndex];
                case BattleCutSceneType.DestroyShipTorpedoAttack:
                    if (skillIndex >= this.cutSceneCameraAnimatorScriptableObject.DestroyShipTorpedoAttackCameraWorkArray.Length)
                    {
                        skillIndex = 0;
                    }
                    return this.cutSceneCameraAnimatorScriptableObject.DestroyShipTorpedoAttackCameraWorkArray[skillIndex];
                case BattleCutSceneType.AntiAirGunCounter:
                    if (skillIndex >= this.cutSceneCameraAnimatorScriptableObject.AntiAirGunAttackCameraWorkArray.Length)
                    {
                        skillIndex = 0;
                    }
                    return this.cutSceneCameraAnimatorScriptableObject.AntiAirGunAttackCameraWorkArray[skillIndex];
                case BattleCutSceneType.CannonCounter:
                    if (skillIndex >= this.cutSceneCameraAnimatorScriptableObject.CannonCounterCameraWorkArray.Length)
                    {
                        skillIndex = 0;
                    }
                    return this.cutSceneCameraAnimatorScriptableObject.CannonCounterCameraWorkArray[skillIndex];
                case BattleCutSceneType.TorpedoCounter:
                    if (skillIndex >= this.cutSceneCameraAnimatorScriptableObject.DestroyerTorpedoCounterCameraWorkArray.Length)
                    {
                        skillIndex = 0;
                    }
                    return this.cutSceneCameraAnimatorScriptableObject.DestroyerTorpedoCounterCameraWorkArray[skillIndex];
                // Types without a camera work array return null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// 潜水モードか否かを設定する
        /// </summary>
        /// <param name="isWaterMode"></param>
        private void SetUnderWaterMode(bool isWaterMode = true)
        {
            // True shows the underwater cutscene with Camera.main's transform and the main camera
            // transform; false hides it.
            if (isWaterMode)
            {
                UnderwaterCutSceneManager.Instance.ShowCutScene(Camera.main.transform, mainCameraTr);
            }
            else
            {
                UnderwaterCutSceneManager.Instance.HideCutScene();
            }
        }
        #endregion // Private methods

        #region Touch Event

        /// <summary>
        /// 画面をタッチしためディフォルトの処理（UIなどではない通常画面をタッチしたとき）
        /// </summary>
        void OnPressed()
        {
            // Starts a per-frame stream that lasts only while IsSingleTap holds. Each frame, the
            // pointer movement since the last frame moves the camera opposite to the drag at 0.02
            // units per pixel. For example, a 50-pixel drag to the right moves the camera 1 unit
            // left.
            Vector3 previousTouchPos = Input.mousePosition;
            //押し離しまで
            this.UpdateAsObservable().TakeWhile(_ => VELBEVEX.InputManager.IsSingleTap)
                .Select(_ => new Vector2(Input.mousePosition.x - previousTouchPos.x, Input.mousePosition.y - previousTouchPos.y))
                .Subscribe(diff =>
                {
                    MoveCamera(-diff.x * 0.02f, -diff.y * 0.02f, 0);
                    // Updating the previous position makes each step use only this frame's
                    // movement, not the total since the press.
                    previousTouchPos = Input.mousePosition;
                }, () =>
                {
                });
        }

        /// <summary>
        /// 二本指拡大縮小用のカメラズーム処理
        /// </summary>
        void Pinch()
        {
            // The second stream marks the end of the pinch: the session stops on the first frame
            // when IsDoubleTap is false.
            var doubleDistSubject = this.UpdateAsObservable().Select(_ => VELBEVEX.InputManager.DoubleDistance);
            var otherCaseSubject = this.UpdateAsObservable().Where(_ => !VELBEVEX.InputManager.IsDoubleTap);

            // Buffer(2) pairs frames without overlap, and each pair's distance change times 0.04
            // becomes forward motion. Fingers spreading 25 units within a pair move the camera 1
            // unit forward; pinching moves it back.
            doubleDistSubject.Buffer(2).TakeUntil(otherCaseSubject)
                .Select(dist => dist.Last() - dist.First())
                .Subscribe(diffDist =>
                {
                    MoveCamera(0, 0, diffDist * 0.04f);
                });
        }

        /// <summary>
        /// カメラをオブジェクトを軸にズームする
        /// </summary>
        /// <param name="x">カメラの左右移動位置</param>
        /// <param name="y">カメラの上下移動位置</param>
        /// <param name="z">カメラの前後移動位置</param>
        void MoveCamera(float x, float y, float z)
        {
            //ピンチ時に座標が少しずつピンチ方向に動いてしまう現象の回避のため、ここで座標を一度保持する
            cameraDestPos =
                cameraPosTr.position +
                mainCameraTr.right * x +
                mainCameraTr.up * y +
                mainCameraTr.forward * z;
            // Moves of 0.01 units or less are dropped. Otherwise any running tween on cameraPosTr
            // is stopped and a 0.1 s move to the new target starts, so quick inputs redirect the
            // camera instead of stacking tweens.
            if (Vector3.Distance(cameraDestPos, cameraPosTr.position) > 0.01f)
            {
                cameraPosTr.DOKill();
                cameraPosTr.DOMove(cameraDestPos, 0.1f);
            }
        }
        #endregion //Touch Event
    }
}
