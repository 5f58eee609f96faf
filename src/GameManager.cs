/*
 * Boots and resets the game session. Initialize creates the singleton, applies screen, frame rate
 * and quality settings and starts the managers, then chains the login start, asset bundle setup,
 * basic asset loading and login or entry, and finally sets isInitialized. A per-frame check set up
 * in OnStart raises InitializedEvent once that flag is true and then clears the event. Logout
 * releases session state, clears isInitialized and the cached save data, and runs the same
 * connection chain again before fading back to the top screen. Asset load failures reach
 * OnRetryHandling, which turns them into popups.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Purchasing;
using System;
using System.Linq;
using System.Threading;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.AssetBundle;
using Marine.Tutorial;

namespace Marine
{
    /// <summary>
    /// ゲーム本編のマネージャ。
    /// </summary>
    public class GameManager : SingletonMonoBehaviour<GameManager>
    {
        /// <summary>
        /// 基本アセット名。
        /// </summary>
        const string BasicAssetsName = "BasicAssets";
        /// <summary>
        /// Widest render width allowed; SetResolution scales wider screens down to this width and
        /// keeps the aspect ratio.
        /// </summary>
        public const int MaxResolutionWidth = 1334;

        /// <summary>
        /// Collects warning and error log lines in debug mode; it is created in OnEnable and
        /// written only from OnLogMessage.
        /// </summary>
        private VELBEVEX.LHDebug errorDebug;
        /// <summary>
        /// 初期化終了イベント。
        /// </summary>
        public event Action InitializedEvent;

        /// <summary>
        /// Raised from Logout after session state is released; it starts as an empty lambda so it
        /// can be invoked without a null check.
        /// </summary>
        public static event Action ReleasedEvent = () => { };
        /// <summary>
        /// チュートリアル完了したか。
        /// </summary>
        public static bool IsTutorialEnd { get; set; }
        /// <summary>
        /// ポリシーバージョン。
        /// </summary>
        public static int PolicyVersion { get; set; }
        /// <summary>
        /// 未使用アセットをアンロードするか。
        /// </summary>
        public static bool IsUnloadUnusedAssets { get; set; }
        /// <summary>
        /// ゲームを終了したか。
        /// </summary>
        public static bool IsExitGame { get; private set; }
        /// <summary>
        /// リソースサーバー。
        /// </summary>
        public static string ResourceServerAddress { get; set; }
        /// <summary>
        /// リソースバージョン。
        /// </summary>
        public static string ResourceVersion { get; set; }
        /// <summary>
        /// プレイヤーのセーブデータ。
        /// </summary>
        static UserSaveData userSaveData = null;
        /// <summary>
        /// ユーザーセーブデータ。
        /// </summary>
        public static UserSaveData UserSaveData
        {
            get
            {
                // Loaded on first access and kept until Logout or assigning null clears it, after
                // which the next read loads from storage again.
                if (userSaveData == null)
                {
                    userSaveData = VELBEVEX.JsonSaveData<UserSaveData>.Load();
                    // デフォルトデータの設定
                    if (!VELBEVEX.JsonSaveData<UserSaveData>.IsExist)
                    {
                        userSaveData.SetDefaultSetting();
                        userSaveData.Save();
                    }
                }
                return userSaveData;
            }
            set
            {
                // Only null is acted on: it deletes the stored save data and drops the cached
                // instance. Assigning any other value has no effect.
                if (value == null)
                {
                    UserSaveData.Delete();
                    userSaveData = null;
                }
            }
        }
        /// <summary>
        /// 初期化済み。
        /// </summary>
        static bool isInitialized = false;
        public Camera CameraUI { get; set; }
        /// <summary>
        /// 基本アセット。
        /// </summary>
        public BasicAssets BasicAssets { get; private set; }
        /// <summary>
        /// 端末スペック。
        /// </summary>
        public VELBEVEX.Spec Spec { get { return UserSaveData.Spec; } }
        /// <summary>
        /// 解像度を設定する前の解像度の横幅。
        /// </summary>
        public static int DefaultScreenWidth = -1;

        /// <summary>
        /// The instance must exist before PreloadAssets and OnStart run. PreloadAssets already
        /// starts the login and asset chain before OnStart registers the retry handler and the
        /// initialized check.
        /// </summary>
        public static void Initialize()
        {
            CreateInstance();
            Instance.PreloadAssets();
            Instance.OnStart();
        }

        private void OnStart()
        {
            UIManager.CreateInstance();
            VELBEVEX.AssetBundle.AssetLoader.RetryHandlingEvent += OnRetryHandling;
            // Polled every frame, the event fires on the first frame where isInitialized is true
            // and is then set to null, so each subscriber is called once. Handlers added
            // afterwards wait until isInitialized goes false and then true again, as happens after
            // Logout.
            this.UpdateAsObservable()
                .Where(_ => isInitialized && InitializedEvent != null)
                .Subscribe(_ =>
                {
                    InitializedEvent();
                    InitializedEvent = null;
                });
        }

        /// <summary>
        /// 端末スペックに応じた描画設定を行う。
        /// </summary>
        public static void SetQualitySettings()
        {
            // High, Medium and Low map to quality levels 2, 1 and 0 and to graphics tiers 3, 2 and
            // 1; any other Spec leaves the current settings unchanged.
            switch (Instance.Spec)
            {
                case VELBEVEX.Spec.High:
                    QualitySettings.SetQualityLevel(2);
                    Graphics.activeTier = GraphicsTier.Tier3;
                    break;
                case VELBEVEX.Spec.Medium:
                    QualitySettings.SetQualityLevel(1);
                    Graphics.activeTier = GraphicsTier.Tier2;
                    break;
                case VELBEVEX.Spec.Low:
                    QualitySettings.SetQualityLevel(0);
                    Graphics.activeTier = GraphicsTier.Tier1;
                    break;
            }
        }

        /// <summary>
        /// ゲームをリセットする。
        /// </summary>
        public static void Reset()
        {
            VELBEVEX.LHDebug.Log("Game Reset.");
            VELBEVEX.Network.NetworkManager.Reset();
            Logout();
        }

        /// <summary>
        /// 解像度を設定する。
        /// </summary>
        public static void SetResolution()
        {
            // DefaultScreenWidth starts at -1, so only the first call records the native width and
            // may resize; later calls return at once.
            if (0 < DefaultScreenWidth)
            {
                return;
            }
            DefaultScreenWidth = Screen.width;
            
            if (MaxResolutionWidth < Screen.width)
            {
                // The height keeps the aspect ratio. A 1920 by 1080 screen gives 1334 / 1920 *
                // 1080 = 750.375, truncated to 750, so the game runs at 1334 by 750 fullscreen.
                var screenHeight = (float)MaxResolutionWidth / Screen.width * Screen.height;
                Screen.SetResolution(MaxResolutionWidth, (int)screenHeight, true);
            }
        }

        /// <summary>
        /// 事前にロードするアセット。
        /// </summary>
        void PreloadAssets()
        {
            SetResolution();
            // Caps rendering at 30 frames per second; in debug mode CheckFps reports the measured
            // rate.
            Application.targetFrameRate = 30;
            SetQualitySettings();

            IsUnloadUnusedAssets = true;

            CheckFps();

            SingletonClass<TimeManager>.Instance.OnInitialize();

            // ポップアップ
            PopupWindowManager.Initialize ();
            //　エフェクト初期化
            TapEffectManager.Initialize();
            // バックボタン初期化
            BackButtonManager.Initialize();
            // トランジション
            TransitionManager.Instance.OnInitialize();

            // The callback runs only after login or entry completes, which is what lets the
            // per-frame check from OnStart raise InitializedEvent.
            StartConnection(() => { isInitialized = true; });
        }

        /// <summary>
        /// アセットをロードした後に再度ロードする。
        /// </summary>
        void RefreshAssets()
        {
            // Re-runs the connection chain after Logout has cleared isInitialized, so
            // InitializedEvent subscribers wait for a fresh login.
            StartConnection(() => { isInitialized = true; });
        }

        /// <summary>
        /// サーバログアウトした際の処理。
        /// </summary>
        public static void Logout()
        {
            VELBEVEX.LHDebug.Log("Game Logout.");

            // Clearing the flag and the cached save data first makes the initialized check and the
            // next UserSaveData read start over.
            isInitialized = false;
            userSaveData = null;

            SingletonClass<GameModel>.Instance.Release();
            SingletonClass<Marine.Menu.Stage.World.WorldModel>.Instance.ReleaseOnLogout();
            Marine.Menu.Tree.TreeModel.Instance.ClearLastStage();
            SingletonClass<Marine.LoginManager>.Instance.Logout();

            PopupWindowManager.CloseAll();

            Marine.Battle.Logic.BattleLogicMasterModel.Instance.Clear();

            ItemManager.Instance.Clear();

            // The tutorial manager is released only while the tutorial is unfinished.
            if (IsTutorialEnd is false)
            {
                TutorialManager.Release();
            }

            // The reconnect starts before ReleasedEvent runs and before the fade to the top screen
            // begins, and it completes asynchronously.
            Instance.RefreshAssets();
            ReleasedEvent();
            TransitionManager.FadeIn(() =>
            {
                Marine.Top.TopManager.Load();
            }, TransitionType.Fade);
        }

        /// <summary>
        /// 通信を開始する。
        /// </summary>
        private void StartConnection(ConnectCompletedDelegate completedEvent)
        {
            // The steps run strictly in sequence. The login manager's Start callback loads the
            // asset server, and only then is Login used when IsEntry is true or Entry otherwise;
            // both receive completedEvent.
            SingletonClass<LoginManager>.Instance.Start(() =>
            {
                LoadAssetServer(() =>
                {
                    if (SingletonClass<LoginManager>.Instance.IsEntry)
                    {
                        SingletonClass<LoginManager>.Instance.Login(completedEvent);
                    }
                    else
                    {
                        SingletonClass<LoginManager>.Instance.Entry(completedEvent);
                    }
                });
            });
        }

        /// <summary>
        /// 基本アセットのロードを開始する。
        /// </summary>
        public void LoadAssetServer(ConnectCompletedDelegate completedEvent)
        {
            // completedEvent is called only after BasicAssets is assigned and initialized. If
            // AssetLoader.Initialize fails, a critical error popup is shown instead and
            // completedEvent never runs.
            VELBEVEX.AssetBundle.AssetLoader.Initialize(() =>
            {
                VELBEVEX.AssetBundle.AssetLoader.LoadAsObservable<BasicAssets>(BasicAssetsName, false, null)
                    .Subscribe(asset =>
                    {
                        BasicAssets = asset;
                        BasicAssets.Initialize();
                        completedEvent();
                    });
            }, (ex) =>
            {
                PopupWindowManager.AssetLoadCriticalError(ex);
            });
        }

        /// <summary>
        /// アセットロードでエラーが発生した際のイベント。
        /// </summary>
        void OnRetryHandling(VELBEVEX.AssetBundle.AssetBundleException exception, Action retryEvent, Action errorCriticalEvent, Action ignoreEvent)
        {
            // NotFound and Null errors take the critical path and a full Logout once the popup is
            // dismissed. NotConnected, Timeout and any other type let the popup retry the load.
            switch (exception.ErrorType)
            {
                case VELBEVEX.AssetBundle.ErrorType.NotFound:
                case VELBEVEX.AssetBundle.ErrorType.Null:
                    PopupWindowManager.AssetLoadError(exception, () => 
                    {
                        errorCriticalEvent();
                        Logout();
                    });
                    break;
                case VELBEVEX.AssetBundle.ErrorType.NotConnected:
                case VELBEVEX.AssetBundle.ErrorType.Timeout:
                default:
                    PopupWindowManager.AssetLoadError(exception, () => 
                    {
                        retryEvent();
                    });
                    break;
            }
        }


        /// <summary>
        /// キャッシュをクリアする。
        /// </summary>
        public static bool ClearCache()
        {
            // The loader is released first; the return value is Unity's result from
            // Caching.CleanCache.
            VELBEVEX.AssetBundle.AssetLoader.Release();
            return Caching.CleanCache();
        }

        /// <summary>
        /// ゲームを終了する前の処理。
        /// </summary>
        void OnApplicationQuit()
        {
            // IsExitGame has a private setter, so this is the only place that sets it, and it is
            // never cleared.
            IsExitGame = true;
        }

        protected override void OnDestroy()
        {
            // Removes the handler that OnStart added to the static RetryHandlingEvent, so the
            // loader holds no reference to a destroyed instance.
            VELBEVEX.AssetBundle.AssetLoader.RetryHandlingEvent -= OnRetryHandling;
            base.OnDestroy();
        }

        /// <summary>
        /// FPS等の項目を毎秒ログに出力する。
        /// </summary>
        void CheckFps()
        {
            // Runs only in debug mode. Frames are counted on every Update, and a 0.2 second timer
            // logs the user id, server time, frame rate and memory.
            if (VELBEVEX.BasicConfig.Instance.IsDebugMode is false)
            {
                return;
            }
            int frame = 0;
            this.UpdateAsObservable()
                .Subscribe(x => 
                {
                    frame++;
                });
            Observable.Interval(TimeSpan.FromSeconds(0.2f))
                .Subscribe(x =>
                {
					VELBEVEX.LHDebug.LogKey("UserId", VELBEVEX.Network.NetworkManager.SaveData.UserId);
					VELBEVEX.LHDebug.LogKey("ServerTime", SingletonClass<TimeManager>.Instance.GetCurrentDateTime().ToString("yyyy/MM/dd HH:mm:ss"));
					// Frames counted in a 0.2 second window are scaled to one second: 6 frames
					// gives 6 / 0.2 = 30. The counter is then reset for the next window.
					VELBEVEX.LHDebug.LogKey("FPS", (int)(frame / 0.2f));
					frame = 0;
					// Heap bytes are divided by 1024 twice to give megabytes; systemMemorySize is
					// already reported in megabytes.
					VELBEVEX.LHDebug.LogKey("Memory Usage", string.Format("usedHeap:{0} MB systemMemory:{1} MB",
						UnityEngine.Profiling.Profiler.usedHeapSizeLong / 1024 / 1024,
						SystemInfo.systemMemorySize));
                })
                .AddTo(this);
        }

        /// <summary>
        /// 初期化処理。
        /// </summary>
        void OnEnable()
        {
            // The log hook and errorDebug exist only in debug mode; OnDisable uses the same check,
            // so it removes only a hook that was added.
            if (VELBEVEX.BasicConfig.Instance.IsDebugMode is false)
            {
                return;
            }
            errorDebug = new VELBEVEX.LHDebug("DebugLog", true);
            Application.logMessageReceived += OnLogMessage;
        }

        /// <summary>
        /// 終了処理。
        /// </summary>
        void OnDisable()
        {
            if (VELBEVEX.BasicConfig.Instance.IsDebugMode is false)
            {
                return;
            }
            Application.logMessageReceived -= OnLogMessage;
        }

        /// <summary>
        /// ログのコールバック。
        /// </summary>
        void OnLogMessage(string logText, string stackTrace, LogType type)
        {
            // Warnings go to the warning log and Assert, Error and Exception to the error log;
            // plain Log messages are dropped.
            switch(type)
            {
                case LogType.Warning:
                    errorDebug.AddLogWarning(logText);
                    break;
                
                case LogType.Assert:
                case LogType.Error:
                case LogType.Exception:
                    errorDebug.AddLogError(logText);
                    break;
            }
        }

        /// <summary>
        /// アプリケーションの停止・再開の処理。
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            // The pause state is forwarded to the local notification manager before the pause or
            // resume is logged.
            SingletonClass<LocalNotificationManager>.Instance.OnPause(pauseStatus);

            if (pauseStatus)
            {
                VELBEVEX.LHDebug.LogWarning("applicationWillResignActive or onPause");
            }
            else
            {
                VELBEVEX.LHDebug.LogWarning("applicationDidBecomeActive or onResume");
            }
        }
    }
}
