/*
 * Drives the battle screen's 2D interface. It switches between the normal UI canvas and the
 * cutscene canvas, handles the pause, speed and skip buttons, and draws radar markers, the
 * situation gauge, skill windows and cut-ins, per-ship info panels, damage popups and the battle
 * log. Most display methods instantiate a prefab, place it and subscribe to its Animator, so that
 * when the animation ends a caller's callback runs and the instance is destroyed. Overlays that
 * follow ships recompute a screen projection every frame, so SetWorldCamera must be called before
 * CreateShipBaseInfo, ShowCritical or ShowCrewSkillWindow. Icon caches are filled asynchronously
 * by the StartToLoad methods and read back as null until loaded, and ship panels are addressed
 * later by their creation index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using VELBEVEX;
using static VELBEVEX.Network.CommonBattle;
using Marine.Battle.Logic;
using Marine.Menu;
using Unity.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Marine.Battle.UI
{
    /// <summary>
    ///  UI関連の処理を扱うクラス
    /// </summary>
    public class BattleUIManager : SingletonMonoBehaviour<BattleUIManager>
    {
        #region 変数

        /// <summary>
        /// Info panels created by CreateShipBaseInfo, appended in call order. The shipIndex
        /// argument of ShowShipBaseInfo, UpdateShipBaseInfoHP and the other panel methods is a
        /// position in these lists, so panels must be created in ship index order for the indexes
        /// to line up. RemoveAttackEffectUI hides every entry by setting its CanvasGroup alpha to
        /// 0.
        /// </summary>
        List<RectTransform> playersShipInfoTrList = new List<RectTransform>();
        List<RectTransform> enemiesShipInfoTrList = new List<RectTransform>();
        /// <summary>
        /// Crew icons keyed by the crew master's ImageId rather than by crew id. Entries appear
        /// only when IconLoader calls back, so GetCrewIconSprite returns null for crews whose icon
        /// has not arrived yet.
        /// </summary>
        Dictionary<int, Sprite> crewIconCacheDict = new Dictionary<int, Sprite>();
        /// <summary>
        /// Skill icons keyed by skill id and filled by StartToLoadSkillIcon callbacks. The cut-in,
        /// skill window and buff methods read it through GetSkillIconSprite and get null for ids
        /// not yet loaded.
        /// </summary>
        Dictionary<int, Sprite> skillIconCacheDict = new Dictionary<int, Sprite>();

        #endregion

        #region プロパティ(inspector上で代入)

        /// <summary>
        /// UIを表示するCanvas
        /// </summary>
        [SerializeField] RectTransform canvasTr;

        /// <summary>
        /// カットシーンのCanvas
        /// </summary>
        [SerializeField] RectTransform cutSceneCanvasTr;

        /// <summary>
        /// ワールドCanvas
        /// </summary>
        [SerializeField] Transform worldCanvasTr;

        /// <summary>
        /// Uiを表示するCanvasのカメラ
        /// </summary>
        [SerializeField] Camera uiCamera;

        /// <summary>
        /// カットシーンのCanvasのカメラ
        /// </summary>
        [SerializeField] Camera cutSceneUICamera;

        /// <summary>
        /// UIを表示するCanvasコンポーネント
        /// </summary>
        [SerializeField] Canvas uiCanvas;

        /// <summary>
        /// カットシーンを表示するCanvasコンポーネント
        /// </summary>
        [SerializeField] Canvas cutSceneCanvas;

        /// <summary>
        /// 索敵トーストを表示するGroup
        /// </summary>
        [SerializeField] RectTransform entryEncountGroupTr;

        /// <summary>
        /// UIをフェードインアウトさせる画像
        /// </summary>
        [SerializeField, Header("UIフェード用画像")] Image fadeImage;

        /// <summary>
        /// カットシーン用フェード
        /// </summary>
        [SerializeField, Header("カットシーン用フェード画像")] Image cutSceneFadeImage;

        /// <summary>
        /// 戦闘マップ名テキスト
        /// </summary>
        [SerializeField] Text stageNameText;

        /// <summary>
        /// ターン数テキスト
        /// </summary>
        [SerializeField] Text turnText;

        /// <summary>
        /// 一時停止ボタン
        /// </summary>
        [SerializeField, Header("ボタン")] Button pauseButton;

        /// <summary>
        /// 倍速ボタン
        /// </summary>
        [SerializeField] Button speedUpButton;

        /// <summary>
        /// 戦闘スキップボタン
        /// </summary>
        [SerializeField] Button skipButton;

        /// <summary>
        /// カットシーンスキップボタン
        /// </summary>
        [SerializeField] Button cutsceneCanvasSkipButton;

        /// <summary>
        /// 一時停止ボタンオンの画像
        /// </summary>
        [SerializeField, Header("ボタン画像")] Sprite pauseButtonOnSprite;

        /// <summary>
        /// 一時停止ボタンオフの画像
        /// </summary>
        [SerializeField] Sprite pauseButtonOffSprite;

        /// <summary>
        /// 倍速ボタン等速の画像
        /// </summary>
        [SerializeField] Sprite speedUpButton1Sprite;

        /// <summary>
        /// 倍速ボタン等速押下時の画像
        /// </summary>
        [SerializeField] Sprite speedUpButton1PushedSprite;

        /// <summary>
        /// 倍速ボタン倍速の画像
        /// </summary>
        [SerializeField] Sprite speedUpButton2Sprite;

        /// <summary>
        /// 倍速ボタン倍速押下時の画像
        /// </summary>
        [SerializeField] Sprite speedUpButton2PushedSprite;

        /// <summary>
        /// 倍速ボタン3倍速の画像
        /// </summary>
        [SerializeField] Sprite speedUpButton3Sprite;

        /// <summary>
        /// 倍速ボタン3倍速押下時の画像
        /// </summary>
        [SerializeField] Sprite speedUpButton3PushedSprite;

        /// <summary>
        /// レーダー画像
        /// </summary>
        [SerializeField, Header("レーダー")] Image radarCircleImage;

        /// <summary>
        /// レーダー前面画像
        /// </summary>
        [SerializeField] Image radarFrontImage;

        /// <summary>
        /// 自艦配置画像
        /// </summary>
        [SerializeField] Image[] playerRadarPointArray;

        /// <summary>
        /// 敵艦配置画像
        /// </summary>
        [SerializeField] Image[] enemyRadarPointArray;

        /// <summary>
        /// プレイヤープロフィールアイコン
        /// </summary>
        [SerializeField, Header("プレイヤー")] Image playerProfileIconImage;

        /// <summary>
        /// プレイヤー旗艦アイコン
        /// </summary>
        [SerializeField] Image playerFlagShipIconImage;

        /// <summary>
        /// 敵プロフィールアイコン
        /// </summary>
        [SerializeField, Header("敵")] Image enemyProfileIconImage;

        /// <summary>
        /// NPC用アイコン
        /// </summary>
        [SerializeField] Sprite npcProfileIconSprite;

        /// <summary>
        /// 敵旗艦アイコン
        /// </summary>
        [SerializeField] Image enemyFlagShipIconImage;

        /// <summary>
        /// 戦局ゲージ自艦の戦局ゲージ画像
        /// </summary>
        [SerializeField, Header("戦況ゲージ関連")]
        Image situationPlayerGuageImage;

        /// <summary>
        /// Arrow strip over the player gauge. InitializeSituationGauge shifts its uvRect.x every
        /// frame to scroll the texture, and UpdateSituationGauge tweens its uvRect width so the
        /// texture repeats once per 40 units of gauge width.
        /// </summary>
        [SerializeField] RawImage situationPlayerGuageArrowImage;
        /// <summary>
        /// 戦局ゲージ敵の戦局ゲージ画像
        /// </summary>
        [SerializeField] Image situationEnemyGuageImage;

        /// <summary>
        /// Enemy-side arrow strip, scrolled every frame in the direction opposite to the player
        /// arrow.
        /// </summary>
        [SerializeField] RawImage situationEnemyGuageArrowImage;
        /// <summary>
        /// 戦局ゲージ歯車の画像
        /// </summary>
        [SerializeField] Image situationGearImage;

        /// <summary>
        /// 戦局テキストの親オブジェクト
        /// </summary>
        [SerializeField] RectTransform situationTextHolderTr;

        /// <summary>
        /// 戦局テキストプレハブ：大有利
        /// </summary>
        [SerializeField] RectTransform situationTextSuperAdvantagePrefab;

        /// <summary>
        /// 戦局テキストプレハブ：有利
        /// </summary>
        [SerializeField] RectTransform situationTextAdvantagePrefab;

        /// <summary>
        /// 戦局テキストプレハブ： 互角
        /// </summary>
        [SerializeField] RectTransform situationTextNeutralPrefab;

        /// <summary>
        /// 戦局テキストプレハブ：不利
        /// </summary>
        [SerializeField] RectTransform situationTextDisadvantagePrefab;

        /// <summary>
        /// 戦局テキストプレハブ：大不利
        /// </summary>
        [SerializeField] RectTransform situationTextSuperDisadvantagePrefab;

        /// <summary>
        /// 戦況ゲージ待機時エフェクト
        /// </summary>
        [SerializeField] ParticleSystem situationGaugeNormalEffectParticle;

        /// <summary>
        ///  戦況ゲージ変動時エフェクト
        /// </summary>
        [SerializeField] ParticleSystem situationGaugeMoveEffectParticle;

        /// <summary>
        ///  戦況ゲージ変動右移動時エフェクト
        /// </summary>
        [SerializeField] ParticleSystem situationGaugeMoveEffectRightParticle;

        /// <summary>
        ///  戦況ゲージ変動左移動時エフェクト
        /// </summary>
        [SerializeField] ParticleSystem situationGaugeMoveEffectLeftParticle;

        /// <summary>
        /// 戦況ゲージ大有利画像
        /// </summary>
        [SerializeField] Sprite situationSuperAdvantageSprite;

        /// <summary>
        /// 戦況ゲージ有利画像
        /// </summary>
        [SerializeField] Sprite situationAdvantageSprite;

        /// <summary>
        /// 戦況ゲージ互角画像
        /// </summary>
        [SerializeField] Sprite situationNeutralSprite;

        /// <summary>
        /// 戦況ゲージ不利画像
        /// </summary>
        [SerializeField] Sprite situationDisadvantageSprite;

        /// <summary>
        /// 戦況ゲージ大不利画像
        /// </summary>
        [SerializeField] Sprite situationSuperDisadvantageSprite;

        /// <summary>
        /// ゲームオーバー危機のエフェクトアニメーター
        /// </summary>
        [SerializeField] Transform dangerEffectTr;

        /// <summary>
        /// 最新PlayerバトルLog
        /// </summary>
        [SerializeField, Header("最新バトルログ")] CanvasGroup latestBattleLogBGCanvasGroup;

        /// <summary>
        /// Text of the latest-log banner; ShowLatestBattleLog replaces it and fades
        /// latestBattleLogBGCanvasGroup in and out around it.
        /// </summary>
        [SerializeField] Text latestBattleLogText;

        /// <summary>
        /// バトルログリスト表示トグルボタン
        /// </summary>
        [SerializeField, Header("バトルログトグルボタン")] 
        Button battleLogToggleButton;

        /// <summary>
        /// バトルログ表示／非表示Animator
        /// </summary>
        [SerializeField, Header("バトルログ表示／非表示Animator")] 
        Animator battleLogAnimator;

        /// <summary>
        /// バトルログ1件分のPrefab
        /// </summary>
        [SerializeField, Header("バトルログ１件分のPrefab")]
        BattleLogController battleLogPrefab =null;

        /// <summary>
        /// バトルログのScrollRect
        /// </summary>
        [SerializeField] ScrollRect battleLogScrollRect;

        /// <summary>
        /// ログのコンテンツ
        /// </summary>
        [SerializeField] RectTransform battleLogContent;

        /// <summary>
        /// 船ICON、HPバー、制空数等のオブジェクト格納用Transform
        /// </summary>
        [SerializeField] RectTransform shipBaseInfoGroupTr;

        /// <summary>
        /// 先制演出含めたUIオブジェクト格納用Transform
        /// </summary>
        [SerializeField] Transform otherInfoGroupTr;

        /// <summary>
        /// カットシーン用の先制演出等格納用Transform
        /// </summary>
        [SerializeField] Transform cutSceneOtherInfoGroupTr;

        /// <summary>
        /// エフェクト最前面移動用Transform
        /// </summary>
        [SerializeField] RectTransform frontInfoGroupTr;

        /// <summary>
        /// 攻撃時ワールド座標補正用Transform
        /// </summary>
        [SerializeField] Transform attackArrowPrefab;

        /// <summary>
        /// 被弾時ワールド座標補正用Transform
        /// </summary>
        [SerializeField] Transform receiveMarkPrefab;

        /// <summary>
        /// 沈没Prefab
        /// </summary>
        [SerializeField, Header("沈没UI演出")] RectTransform sinkingImagePrefab;

        /// <summary>
        /// Miss演出Prefab
        /// </summary>
        [SerializeField] RectTransform missImagePrefab;

        /// <summary>
        /// 船名等表示Prefab
        /// </summary>
        [SerializeField] RectTransform shipInfoPrefab;

        /// <summary>
        /// カットシーンイベントのカットイン
        /// </summary>
        BattleCutInForCutSceneController cutInForCutSceneController;

        [SerializeField, Header("SDバトル攻撃エフェクト関連の尺調整")]
        AttackEffectParameter attackEffectParameter;

        /// <summary>
        /// UI表示パラメータ
        /// </summary>
        [SerializeField, Header("UIの表示位置など調整")]
        BattleUIParameter battleUIParameter;

        /// <summary>
        /// バトルのパラメータ
        /// </summary>
        [SerializeField] BattleParameter battleParameter;

        /// <summary>
        /// バトルで使うUIプレハブ
        /// </summary>
        [SerializeField, Header("UIプレハブ")] BattleUIPrefabsScriptableObject battleUIPrefabs;

        /// <summary>
        /// 自艦隊の陣形画像の親
        /// </summary>
        [SerializeField, Header("自艦隊の陣形画像の親オブジェクト")]
        Transform playerFormationParentTr;

        /// <summary>
        /// 敵艦隊の陣形画像の親
        /// </summary>
        [SerializeField, Header("敵艦隊の陣形画像の親オブジェクト")]
        Transform enemyFormationParentTr;

        /// <summary>
        /// 敵艦隊遭遇演出
        /// </summary>
        [SerializeField, Header("敵艦隊遭遇演出")]
        RectTransform encountNormalPrefabTr;

        /// <summary>
        /// 敵艦隊遭遇演出アニメーター
        /// </summary>
        [SerializeField] Animator encountAnimator;

        /// <summary>
        /// ターン数アニメーター
        /// </summary>
        [SerializeField] Animator turnAnimator;

        /// <summary>
        /// バトルスタートプレハブ
        /// </summary>
        [SerializeField] RectTransform battleStartPrefab;

        /// <summary>
        /// バトルエンドプレハブ
        /// </summary>
        [SerializeField] RectTransform battleEndPrefab;

        /// <summary>
        /// バトルエンド演出等を表示するTransform
        /// </summary>
        [SerializeField] RectTransform battleEndHolderTr;

        /// <summary>
        /// 交戦状態テキスト
        /// </summary>
        [SerializeField, Header("交戦状態テキスト")] Text engageTypeText;

        /// <summary>
        /// 制空状態テキスト
        /// </summary>
        [SerializeField, Header("制空状態テキスト")] Text airSuperiorityTypeText;

        [SerializeField] BattleEncountAnimatorController encountAnimatorController;

        #endregion

        #region プロパティ

        /// <summary>
        /// ワールドCanvasのTransform
        /// </summary>
        public Transform WorldCanvasTr => worldCanvasTr;

        /// <summary>
        /// SD雰囲気の演出で使うスキル名が表示されているAnimator
        /// </summary>
        Animator skillNameAnimator;

        /// <summary>
        /// カットシーンか
        /// </summary>
        bool isCutScene = false;

        /// <summary>
        /// カットシーンか
        /// </summary>
        public bool IsCutScene
        {
            // Read by ShowCritical, ShowDamage and ShowShipBaseInfo, which return early while it
            // is true. Setting it does nothing else, so callers switch it themselves around
            // cutscenes.
            get => isCutScene;
            set { isCutScene = value; }
        }

        /// <summary>
        /// 一時停止中か
        /// </summary>
        bool isPaused = false;

        /// <summary>
        /// 戦局ゲージが有利状態になっているか
        /// </summary>
        bool isAdvantageous = false;

        /// <summary>
        /// 戦局ゲージアニメーション
        /// </summary>
        [SerializeField] Animator situationGaugeAnimator;

        /// <summary>
        /// ゲームオーバー演出中か
        /// </summary>
        private bool isInDanger = false;

        /// <summary>
        /// ゲームオーバー演出アニメーター
        /// </summary>
        private Animator inDangerAnimator;

        /// <summary>
        /// 戦局ゲージの状態
        /// </summary>
        SituationGaugeStateType situationState;

        /// <summary>
        /// スキップのためのデリゲート
        /// </summary>
        public Action SkipToBattle { get; set; }

        /// <summary>
        /// スキップのためのデリゲート
        /// </summary>
        public Action SkipToResult { get; set; }

        /// <summary>
        /// The gauge animation currently running, kept so a later UpdateSituationGauge can kill it
        /// before starting a new one. This keeps two gauge sequences from driving the same
        /// RectTransforms at once.
        /// </summary>
        Sequence situationGaugeSequence;

        /// <summary>
        /// Camera that renders the ships; its WorldToScreenPoint result is converted into canvas
        /// space with uiCamera. It stays null until SetWorldCamera is called, and every overlay
        /// that follows a ship dereferences it.
        /// </summary>
        Camera worldCamera;

        #endregion

        #region メソッド

        /// <summary>
        /// Unity calls this once before the first frame. The cameras start in the cutscene
        /// arrangement (UI camera off, cutscene camera on), and ActivateUIItems switches them
        /// between the two arrangements.
        /// </summary>
        void Start()
        {
            // UI用カメラをオフ、UI用Canvasをオンにする
            uiCamera.gameObject.SetActive(false);
            uiCanvas.gameObject.SetActive(true);

            // カットシーンUI用カメラ、Canvasをオンにする
            cutSceneUICamera.gameObject.SetActive(true);
            cutSceneCanvas.gameObject.SetActive(true);

            // Cached once because UpdateSituationGauge plays Show and Hide on it from inside tween
            // callbacks.
            inDangerAnimator = dangerEffectTr.GetComponent<Animator>();

            // 一時停止ボタンをタップした時の処理
            pauseButton.OnClickAsObservable().Subscribe(x =>
            {
                // Pause works through Time.timeScale: 0 freezes scaled time for animators and
                // tweens. Resuming restores the value from BattleModel's TimeScaleLevel, so the
                // chosen speed survives a pause; at level 3 one press sets 0 and the next press
                // sets 3 again.
                if (!isPaused)
                {
                    Time.timeScale = 0f;
                    pauseButton.image.sprite = pauseButtonOnSprite;
                }
                else
                {
                    Time.timeScale = (float) BattleModel.Instance.TimeScaleLevel;
                    pauseButton.image.sprite = pauseButtonOffSprite;
                }

                // Flipped after the branch so the branch reads the state from before the press.
                isPaused = !isPaused;
            });

            // スピードアップボタンをタップした時の処理
            speedUpButton.OnClickAsObservable().Subscribe(x =>
            {
                // Ignored while paused because SetSDBattleSpeed always writes Time.timeScale. That
                // write would restart time while the pause button still shows its paused sprite.
                if (isPaused) return;

                SetSDBattleSpeed(true);
            });

            // Skippability is decided once here. It takes the player's IsSkip flag when player
            // data exists and is forced to true for replays; with no player data and no replay it
            // stays false. Later changes to either source are not picked up.
            var isSkippable = false;
            if (BattleModel.Instance.BattlePlayerData != null)
            {
                isSkippable = BattleModel.Instance.BattlePlayerData.IsSkip;
            }
            //リプレイであればスキップを可能にする
            if (BattleModel.Instance.IsReplay)
            {
                isSkippable = true;
            }
            
            // A battle that cannot be skipped gets a gray button with its Button component
            // disabled. The Where filter below also drops clicks, so SkipToResult cannot run from
            // this button.
            if (!isSkippable)
            {
                // スキップボタンをグレーにしておく
                var skipButtonImage = skipButton.GetComponent<Image>();
                skipButtonImage.color = Color.gray;
                skipButton.enabled = false;
            }

            // スキップボタンをタップした時の処理
            skipButton.OnClickAsObservable().Where(x => isSkippable).ThrottleFirstFrame(60).Subscribe(x =>
            {
                // ThrottleFirstFrame(60) lets the first click through and ignores clicks for the
                // next 60 frames. Making the button non-interactable at once keeps SkipToResult to
                // a single call. A click while the delegate is still null does nothing and leaves
                // the button usable.
                if (SkipToResult != null)
                {
                    skipButton.interactable = false;
                    SkipToResult();
                }
            });

            // カットシーンスキップボタンをタップした時の処理
            cutsceneCanvasSkipButton.OnClickAsObservable().ThrottleFirstFrame(30).Subscribe(x =>
            {
                // SkipToBattle is assigned from outside, and a click before then does nothing. The
                // 30-frame throttle keeps one tap from invoking it repeatedly.
                if (SkipToBattle != null)
                {
                    SkipToBattle();
                }
            });

            // バトルログの表示／非表示を切り替える処理
            battleLogToggleButton.OnClickAsObservable().ThrottleFirstFrame(30).Subscribe(x =>
            {
                // The animator decides between shown and hidden; this only fires the trigger. The
                // throttle allows at most one trigger per 30 frames, so a double tap does not
                // toggle twice.
                battleLogAnimator.SetTrigger("Toggle");
            });
            
            // Starts the per-frame arrow scrolling and sets the default radar colors. Each call
            // adds another per-frame scroll subscription, so a second call would double the scroll
            // speed.
            InitializeSituationGauge();

            // The latest-log banner starts invisible and only becomes visible through
            // ShowLatestBattleLog.
            latestBattleLogBGCanvasGroup.alpha = 0f;
        }

        /// <summary>
        /// Must run before any method that follows a ship on screen; the camera is stored as given,
        /// with no check.
        /// </summary>
        public void SetWorldCamera(Camera worldCamera)
        {
            this.worldCamera = worldCamera;
        }

        /// <summary>
        /// 指定したクルーアイコンをキャッシュする
        /// </summary>
        /// <param name="crewIdList"></param>
        public void StartToLoadCrewIcon(List<int> crewIdList)
        {
            // Unknown crews and crews whose ImageId is 0 are skipped, as are image ids already
            // cached. The cache is written only when a load finishes, so an image id listed twice
            // in one call, or requested again before its first load returns, is requested more
            // than once, and the last callback's sprite is the one kept.
            foreach (var crewId in crewIdList)
            {
                var crew = BattleLogicMasterModel.Instance.GetCrewMasterById(crewId);
                if (crew == null || crew.ImageId == 0) continue;
                if (crewIconCacheDict.ContainsKey(crew.ImageId)) continue;
                // The lambda captures this iteration's crew, so each callback stores its sprite
                // under its own ImageId even when loads finish out of order.
                IconLoader.LoadCrewIconMiddle(gameObject, crew.ImageId, sprite =>
                {
                    crewIconCacheDict[crew.ImageId] = sprite;
                });
            }
        }
        
        /// <summary>
        /// 指定したスキルアイコンをキャッシュする
        /// </summary>
        /// <param name="skillIdList"></param>
        public void StartToLoadSkillIcon(List<int> skillIdList)
        {
            // Unlike the crew loader there is no cache or zero check here. Every listed id is
            // requested, and a finished load overwrites any earlier sprite for that id.
            foreach (var skillId in skillIdList)
            {
                IconLoader.LoadSkillIcon(gameObject, skillId, sprite =>
                {
                    skillIconCacheDict[skillId] = sprite;
                });
            }
        }

        /// <summary>
        /// バトルスピードを設定する（isSlideがtrueなら1倍速→2倍速→3倍速→1倍速の順に切り替える）
        /// </summary>
        public void SetSDBattleSpeed(bool isSlide = false)
        {
            // With isSlide the stored level is incremented first and the switch then normalizes
            // it: 1 becomes 2, 2 becomes 3, and 3 becomes 4, which falls to default and is written
            // back as 1, giving the 1, 2, 3, 1 cycle. Any stored level outside 1 to 3, including 0
            // or a negative value, is reset to 1. Each case keeps the model's level,
            // Time.timeScale and the button's normal and pressed sprites in agreement.
            if (isSlide)
                BattleModel.Instance.TimeScaleLevel++;

            switch (BattleModel.Instance.TimeScaleLevel)
            {
                case 1:
                    BattleModel.Instance.TimeScaleLevel = 1;
                    // Time.timeScale equals the level, so at level 2 all scaled animations and
                    // tweens run twice as fast.
                    Time.timeScale = (float) 1f;
                    speedUpButton.image.sprite = speedUpButton1Sprite;
                    this.speedUpButton.spriteState = new SpriteState()
                    {
                        pressedSprite = speedUpButton1PushedSprite
                    };
                    break;
                case 2:
                    BattleModel.Instance.TimeScaleLevel = 2;
                    Time.timeScale = (float) 2f;
                    speedUpButton.image.sprite = speedUpButton2Sprite;
                    this.speedUpButton.spriteState = new SpriteState()
                    {
                        pressedSprite = speedUpButton2PushedSprite
                    };
                    break;

                case 3:
                    BattleModel.Instance.TimeScaleLevel = 3;
                    Time.timeScale = (float) 3f;
                    speedUpButton.image.sprite = speedUpButton3Sprite;
                    this.speedUpButton.spriteState = new SpriteState()
                    {
                        pressedSprite = speedUpButton3PushedSprite
                    };
                    break;
                default:
                    BattleModel.Instance.TimeScaleLevel = 1;
                    Time.timeScale = (float) 1f;
                    speedUpButton.image.sprite = speedUpButton1Sprite;
                    this.speedUpButton.spriteState = new SpriteState()
                    {
                        pressedSprite = speedUpButton1PushedSprite
                    };
                    break;
            }
        }

        /// <summary>
        /// 指定したクルー画像のアイコンSpriteを返す
        /// </summary>
        /// <returns>The crew icon sprite.</returns>
        /// <param name="crewId">Crew identifier.</param>
        private Sprite GetCrewIconSprite(int crewId)
        {
            // Two-step lookup: crew id to the master's ImageId, then ImageId to the cached sprite.
            // Returns null when the crew id is unknown or when StartToLoadCrewIcon has not yet
            // loaded its icon.
            var crewMaster = BattleLogicMasterModel.Instance.GetCrewMasterById(crewId);
            if (crewMaster != null && crewIconCacheDict.ContainsKey(crewMaster.ImageId))
            {
                return crewIconCacheDict[crewMaster.ImageId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 指定したスキルの画像のアイコンSpriteを返す
        /// </summary>
        /// <returns>The skill sprite.</returns>
        /// <param name="skillId">Skill identifier.</param>
        private Sprite GetSkillIconSprite(int skillId)
        {
            // Returns null for ids that were never requested or whose load has not finished.
            // Callers either skip on null or pass the null on to the display controllers.
            if (skillIconCacheDict.ContainsKey(skillId))
            {
                return skillIconCacheDict[skillId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// プレイヤー、敵のプロフィールアイコン、旗艦アイコンを設定する
        /// </summary>
        /// <param name="playerProfileId">プレイヤーのプロフィール画像ID</param>
        /// <param name="playerFlagShipImageId">プレイヤーの旗艦画像ID</param>
        /// <param name="enemyProfileId">敵のプロフィール画像ID</param>
        /// <param name="enemyFlagShipImageId">敵の旗艦画像ID</param>
        public void SetProfileAndFlagShipIcons(int playerProfileId, int playerFlagShipImageId, int enemyProfileId,
            int enemyFlagShipImageId)
        {
            // All four loads are asynchronous and can finish in any order. Each callback starts
            // FadeInIcon on its Image and then assigns the sprite.
            IconLoader.LoadProfileIcon(gameObject, playerProfileId,
                sprite =>
                {
                    IconUtility.FadeInIcon(playerProfileIconImage);
                    playerProfileIconImage.sprite = sprite;
                });

            IconLoader.LoadShipIconSmall(gameObject, playerFlagShipImageId,
                sprite =>
                {
                    IconUtility.FadeInIcon(playerFlagShipIconImage);
                    playerFlagShipIconImage.sprite = sprite;
                });
            // An enemy profile id of 0 marks an opponent without a profile. The fixed
            // npcProfileIconSprite is assigned immediately, without the fade used for loaded
            // icons.
            if (enemyProfileId != 0)
            {
                IconLoader.LoadProfileIcon(gameObject, enemyProfileId,
                    sprite =>
                    {
                        IconUtility.FadeInIcon(enemyProfileIconImage);
                        enemyProfileIconImage.sprite = sprite;
                    });
            }
            else
            {
                enemyProfileIconImage.sprite = npcProfileIconSprite;
            }

            IconLoader.LoadShipIconSmall(gameObject, enemyFlagShipImageId,
                sprite =>
                {
                    IconUtility.FadeInIcon(enemyFlagShipIconImage);
                    enemyFlagShipIconImage.sprite = sprite;
                });
        }

        /// <summary>
        /// カットシーン中のスキップボタンの表示切り替え
        /// </summary>
        /// <param name="isActive"></param>
        public void SetCutsceneCanvasButtonsActive(bool isActive)
        {
            // Shows or hides only the cutscene skip button; the click handler and throttle set up
            // in Start are unaffected.
            cutsceneCanvasSkipButton.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 敵が来たことを通知するアニメーション
        /// </summary>
        /// <param name="onComplete"></param>
        public void StartWarningAnimation(Action onComplete)
        {
            // The trigger is set before subscribing, so the subscription waits for the ShowWarning
            // state that this trigger starts. onComplete is invoked without a null check, so it
            // must be supplied; it runs whenever the end observable emits.
            encountAnimator.SetTrigger("ShowWarning");
            encountAnimator.EndAsObservable("ShowWarning").Subscribe(info =>
            {
                onComplete();
            });
        }

        /// <summary>
        /// 遭遇を通知するアニメーション
        /// </summary>
        public void StartEncountAnimation()
        {
            // Fires the encounter trigger only; nothing here waits for this animation to end.
            encountAnimator.SetTrigger("EncountEnemy");
        }

        /// <summary>
        /// 敵遭遇のアニメーションを止める
        /// </summary>
        public void HaltWarningAnimation()
        {
            // Jumps the animator straight to Idle, cutting off whichever encounter animation is
            // playing.
            encountAnimator.Play("Idle");
        }

        /// <summary>
        /// バトルスキップ前の残隻数等、中途から戦闘を始める場合に呼ぶ
        /// </summary>
        /// <param name="playerShipList">自艦船データ</param>
        /// <param name="playerFormationId">自艦陣形</param>
        /// <param name="enemyShipList">敵艦船データ</param>
        /// <param name="enemyFormationId">敵艦陣形</param>
        public void InitializeRemainingShips(List<BattleLogicShipData> playerShipList, int playerFormationId,
            List<BattleLogicShipData> enemyShipList, int enemyFormationId)
        {
            // 死んでいる船のマーカー非表示
            foreach (var shipIcon in playerRadarPointArray)
            {
                // Every marker is hidden first, then the first Count markers on each side are
                // shown again, so ships that are gone have no marker. Each radar array must hold
                // at least as many markers as its ship list has ships.
                shipIcon.enabled = false;
            }

            foreach (var shipIcon in enemyRadarPointArray)
            {
                shipIcon.enabled = false;
            }

            // マーカー再配置（船の配置は生存状態で反映されているものとして考える）
            for (int i = 0; i < playerShipList.Count; i++)
            {
                playerRadarPointArray[i].enabled = true;
                var mapMarkerTr = playerRadarPointArray[i].GetComponent<RectTransform>();
                // Formation ids are 1-based, so id 2 reads FormationPositionArray[1]. The marker
                // for ship i takes the i-th formation slot, and the 3D slot's x and z become the
                // marker's 2D x and y; a slot at (10, 0, -5) puts the marker at (10, -5).
                var position = battleParameter.FormationPositionArray[playerFormationId - 1].ShipPositionArray[i];
                mapMarkerTr.anchoredPosition = new Vector2(position.x, position.z);
            }

            for (int i = 0; i < enemyShipList.Count; i++)
            {
                enemyRadarPointArray[i].enabled = true;
                var mapMarkerTr = enemyRadarPointArray[i].GetComponent<RectTransform>();
                var position = battleParameter.FormationPositionArray[enemyFormationId - 1].ShipPositionArray[i];
                mapMarkerTr.anchoredPosition = new Vector2(position.x, position.z);
            }
        }

        /// <summary>
        ///  交戦状態と制空状態を表示する
        /// </summary>
        /// <param name="fieldData"></param>
        public void ShowEngageTypeAndAirSuperiority(FieldData fieldData)
        {
            // A null field leaves the engagement, air superiority and stage texts unchanged.
            if (fieldData == null) return;

            // HighColor marks favorable states, LowColor unfavorable ones and white the neutral
            // one. An engage type id without a case keeps whatever text and color were shown
            // before.
            switch ((BattleApproachType) fieldData.EngageType.EngageTypeId)
            {
                case BattleApproachType.Parallel1:
                    engageTypeText.text = "同航戦";
                    engageTypeText.color = MenuConfig.HighColor;
                    break;
                case BattleApproachType.Reverse1:
                    engageTypeText.text = "反航戦";
                    engageTypeText.color = Color.white;
                    break;
                case BattleApproachType.TAdvantage1:
                    engageTypeText.text = "丁字戦有利";
                    engageTypeText.color = MenuConfig.HighColor;
                    break;
                case BattleApproachType.TDisadvantage1:
                    engageTypeText.text = "丁字戦不利";
                    engageTypeText.color = MenuConfig.LowColor;
                    break;
            }

            // The five air superiority levels run from VeryHigh to VeryLow: the top two use
            // HighColor, Normal uses white and the bottom two use LowColor. Ids not listed leave
            // the previous text.
            switch ((BattleAirSuperiorityType) fieldData.AirSuperiorityType.AirSuperiorityTypeId)
            {
                case BattleAirSuperiorityType.VeryHigh:
                    airSuperiorityTypeText.text = "制空権確保";
                    airSuperiorityTypeText.color = MenuConfig.HighColor;
                    break;
                case BattleAirSuperiorityType.High:
                    airSuperiorityTypeText.text = "制空優勢";
                    airSuperiorityTypeText.color = MenuConfig.HighColor;
                    break;
                case BattleAirSuperiorityType.Normal:
                    airSuperiorityTypeText.text = "制空権均衡";
                    airSuperiorityTypeText.color = Color.white;
                    break;
                case BattleAirSuperiorityType.Low:
                    airSuperiorityTypeText.text = "制空劣勢";
                    airSuperiorityTypeText.color = MenuConfig.LowColor;
                    break;
                case BattleAirSuperiorityType.VeryLow:
                    airSuperiorityTypeText.text = "制空権喪失";
                    airSuperiorityTypeText.color = MenuConfig.LowColor;
                    break;
            }

            // The stage name is written even when neither switch matched.
            stageNameText.text = fieldData.StageName;
        }

        /// <summary>
        /// ミニマップの船のアイコンを撃破された状態にする
        /// </summary>
        public void UpdateRemainingShipAsDead(bool isPlayer, int targetShipIndex)
        {
            // targetShipIndex addresses the radar arrays directly, in the same slots
            // InitializeRemainingShips filled from each ship list, so it must be the ship's
            // position in that list. Only the marker's Image is disabled; its position is kept.
            if (isPlayer)
            {
                playerRadarPointArray[targetShipIndex].enabled = false;
            }
            else
            {
                enemyRadarPointArray[targetShipIndex].enabled = false;
            }
        }

        /// <summary>
        /// 戦局ゲージを初期状態にする
        /// </summary>
        public void InitializeSituationGauge()
        {
            // Passing false only turns looping off on the move effects. Any particles already
            // playing finish their current cycle instead of stopping at once.
            ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType.Core, false);
            ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType.Right, false);
            ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType.Left, false);

            // Each frame the player arrow's UV x drops by 0.011 and the enemy arrow's rises by
            // 0.011, scrolling the two textures in opposite directions. The step is per frame, so
            // the scroll speed follows the frame rate and is not affected by Time.timeScale. The
            // subscription is tied to the player gauge image and stops when that object is
            // destroyed.
            situationPlayerGuageImage.UpdateAsObservable().Subscribe(x =>
            {
                var arrowImageRect = situationPlayerGuageArrowImage.uvRect;
                arrowImageRect.x -= 0.011f;
                situationPlayerGuageArrowImage.uvRect = arrowImageRect;
                
                var enemyArrowImageRect = situationEnemyGuageArrowImage.uvRect;
                enemyArrowImageRect.x += 0.011f;
                situationEnemyGuageArrowImage.uvRect = enemyArrowImageRect;
            });
            
            // The radar returns to HighColor and the danger overlay is hidden, the same appearance
            // UpdateSituationGauge restores when the gauge leaves the danger band.
            radarCircleImage.color = MenuConfig.HighColor;
            radarFrontImage.color = MenuConfig.HighColor;
            dangerEffectTr.gameObject.SetActive(false);
        }

        /// <summary>
        /// 戦局ゲージを指定した状態にする
        /// </summary>
        /// <param name="situation"></param>
        public void UpdateSituationGauge(float situation)
        {
            // situation is the player's share of the gauge, from 0 to 1, mapped onto a 400-unit
            // width, and values are not clamped. For situation 0.6 the new width is 240, the arrow
            // UV width is 240 / 40 = 6 repeats, and the gear moves to x = 400 × (0.6 − 0.5) = 40,
            // 40 units right of the gauge center.
            const float guageSize = 400f;
            var guage = situationPlayerGuageImage.GetComponent<RectTransform>();
            var arrow = situationPlayerGuageArrowImage.GetComponent<RectTransform>();
            var gearTr = situationGearImage.GetComponent<RectTransform>();
            var normalEffectTr = situationGaugeNormalEffectParticle.GetComponent<Transform>();
            var moveEffectTr = situationGaugeMoveEffectParticle.GetComponent<Transform>();
            var moveEffectRightTr = situationGaugeMoveEffectRightParticle.GetComponent<Transform>();
            var moveEffectLeftTr = situationGaugeMoveEffectLeftParticle.GetComponent<Transform>();

            // The previous width and arrow UV are read from the live components. If an earlier
            // sequence is still running, the new animation starts from its intermediate values.
            var prevVec = guage.sizeDelta;
            var prev = prevVec.x;
            var prevArrowUV = situationPlayerGuageArrowImage.uvRect;

            var now = guageSize * situation;
            var nowArrowUV = now / 40f;

            var gearPos = new Vector2(guageSize * (situation - 0.5f), gearTr.localPosition.y);
            var particleDefaultPos = new Vector2(gearPos.x, 0f);

            // Compared with the current width, not with the last requested value. When the two are
            // equal the method returns before any sequence is built, so the state text and the
            // advantage and danger effects are not re-evaluated either.
            if (prev == now) return;
            var moveDiff = now - prev;

            // Kill(false) stops the old sequence where it is without completing it. Its final
            // callback (effect shutdown and state update) never runs, and the new sequence takes
            // over from the current values.
            if (situationGaugeSequence != null) situationGaugeSequence.Kill(false);
            const float duration = 1f;
            var t = DOTween.Sequence();
            t.AppendCallback(() =>
            {
                // The rotation is a separate tween started when the sequence begins, so killing
                // the sequence does not stop it. The z offset is −5 degrees per unit of width
                // change; growing from 200 to 240 gives moveDiff 40 and an offset of −200 degrees.
                var gearRotate = gearTr.localEulerAngles + new Vector3(0, 0, -moveDiff * 5f);
                gearTr.DOLocalRotate(gearRotate, duration, RotateMode.LocalAxisAdd);

                ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType.Core, true);
                // A change of more than 20 units (5% of the gauge) also shows a directional
                // effect: growth of the player side shows the Left effect and shrinkage shows the
                // Right effect. Smaller changes show only the core effect.
                if (moveDiff > 20f)
                    ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType.Left, true);
                else if (moveDiff < -20f)
                    ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType.Right, true);
            });
            // The gauge and its arrow strip are resized together over one second, keeping their
            // height. Join runs each following tween in parallel with this one.
            t.Append(guage.DOSizeDelta(new Vector2(now, prevVec.y), duration));
            t.Join(arrow.DOSizeDelta(new Vector2(now, prevVec.y), duration));

            // The arrow UV width goes from its previous value to now / 40. x stays at the value
            // captured before the tween, y at 0 and height at 1, so the arrow texture keeps a
            // constant scale as the bar grows or shrinks.
            t.Join(DOTween.To(x =>
            {
                situationPlayerGuageArrowImage.uvRect = new Rect(prevArrowUV.x, 0, x, 1);
            }, prevArrowUV.width, nowArrowUV, duration));

            // The gear slides to the new boundary between the two sides, and all four particle
            // effects follow it to the same x at local y 0.
            t.Join(gearTr.DOLocalMove(gearPos, duration));
            t.Join(moveEffectTr.DOLocalMove(particleDefaultPos, duration));
            t.Join(moveEffectRightTr.DOLocalMove(particleDefaultPos, duration));
            t.Join(moveEffectLeftTr.DOLocalMove(particleDefaultPos, duration));
            t.Join(normalEffectTr.DOLocalMove(particleDefaultPos, duration));
            // Runs only if the sequence finishes. The thresholds are strict: above 0.75 is
            // SuperAdvantage, above 0.5 Advantage, below 0.25 SuperDisadvantage, below 0.5
            // Disadvantage, and exactly 0.5 Neutral. So exactly 0.75 shows Advantage and exactly
            // 0.25 shows Disadvantage.
            t.AppendCallback(() =>
            {
                ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType.Core, false);
                ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType.Right, false);
                ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType.Left, false);

                // The text prefab is replaced only when the state changes: the holder's children
                // are destroyed and the matching prefab is instantiated. Repeated updates within
                // one band keep the same text object.
                if (situation > 0.75f)
                {
                    // 楽勝画像
                    if (situationState != SituationGaugeStateType.SuperAdvantage)
                    {
                        situationState = SituationGaugeStateType.SuperAdvantage;
                        situationTextHolderTr.gameObject.Children().Destroy();
                        Instantiate(situationTextSuperAdvantagePrefab, situationTextHolderTr, false);
                    }
                }
                else if (situation > 0.5f)
                {
                    // 優勢画像
                    if (situationState != SituationGaugeStateType.Advantage)
                    {
                        situationState = SituationGaugeStateType.Advantage;
                        situationTextHolderTr.gameObject.Children().Destroy();
                        Instantiate(situationTextAdvantagePrefab, situationTextHolderTr, false);
                    }
                }
                else if (situation < 0.25f)
                {
                    // 危機画像
                    if (situationState != SituationGaugeStateType.SuperDisadvantage)
                    {
                        situationState = SituationGaugeStateType.SuperDisadvantage;
                        situationTextHolderTr.gameObject.Children().Destroy();
                        Instantiate(situationTextSuperDisadvantagePrefab, situationTextHolderTr, false);
                    }
                }
                else if (situation < 0.5f)
                {
                    // 劣勢画像
                    if (situationState != SituationGaugeStateType.Disadvantage)
                    {
                        situationState = SituationGaugeStateType.Disadvantage;
                        situationTextHolderTr.gameObject.Children().Destroy();
                        Instantiate(situationTextDisadvantagePrefab, situationTextHolderTr, false);
                    }
                }
                else
                {
                    // 均衡画像
                    if (situationState != SituationGaugeStateType.Neutral)
                    {
                        situationState = SituationGaugeStateType.Neutral;
                        situationTextHolderTr.gameObject.Children().Destroy();
                        Instantiate(situationTextNeutralPrefab, situationTextHolderTr, false);
                    }
                }

                // A second banding drives the effects. Above 0.75 fires ToAdvantage once, below
                // 0.25 shows the danger overlay and turns the radar LowColor once, and anywhere
                // from 0.25 to 0.75 inclusive turns off whichever of the two is active. The flags
                // make each transition fire only on a change: 0.8 then 0.9 triggers ToAdvantage
                // once, and a later 0.6 triggers ToNormal.
                if (situation > 0.75f)
                {
                    // 有利演出
                    if (!isAdvantageous)
                    {
                        // 有利演出trueにして、演出
                        isAdvantageous = true;
                        situationGaugeAnimator.SetTrigger("ToAdvantage");
                    }
                }
                else if (situation < 0.25f)
                {
                    // ゲームオーバー危機
                    if (!isInDanger)
                    {
                        // ゲームオーバー危機演出trueにして、演出
                        isInDanger = true;
                        dangerEffectTr.gameObject.SetActive(true);

                        radarCircleImage.color = MenuConfig.LowColor;
                        radarFrontImage.color = MenuConfig.LowColor;
                        inDangerAnimator.Play("Show");
                    }
                }
                else
                {
                    if (isAdvantageous)
                    {
                        // 有利演出falseにして、演出
                        isAdvantageous = false;
                        situationGaugeAnimator.SetTrigger("ToNormal");
                    }

                    if (isInDanger)
                    {
                        // ゲームオーバー危機演出falseにして、演出
                        isInDanger = false;
                        dangerEffectTr.gameObject.SetActive(false);

                        radarCircleImage.color = MenuConfig.HighColor;
                        radarFrontImage.color = MenuConfig.HighColor;
                        inDangerAnimator.Play("Hide");
                    }
                }
            });
            // The sequence is started and stored so the next call can kill it.
            situationGaugeSequence = t.Play();
        }

        /// <summary>
        /// 戦局ゲージの変動エフェクトを有効化／無効化する
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isDisplay"></param>
        private void ShowOrHideSituationGaugeMoveEffect(SituationGaugeMoveEffectType type, bool isDisplay)
        {
            // The named effect and every descendant ParticleSystem get the same loop setting.
            // Showing sets looping and calls Play on each one; hiding only clears looping, so the
            // particles finish their cycle. None has no case and does nothing.
            switch (type)
            {
                case SituationGaugeMoveEffectType.Core:
                    foreach (var p in situationGaugeMoveEffectParticle.gameObject.ChildrenAndSelf()
                        .OfComponent<ParticleSystem>())
                    {
                        if (p == null) continue;
                        var main = p.main;
                        main.loop = isDisplay;
                        if (isDisplay)
                            p.Play();
                    }

                    break;
                case SituationGaugeMoveEffectType.Right:
                    foreach (var p in situationGaugeMoveEffectRightParticle.gameObject.ChildrenAndSelf()
                        .OfComponent<ParticleSystem>())
                    {
                        if (p == null) continue;
                        var main = p.main;
                        main.loop = isDisplay;
                        if (isDisplay)
                            p.Play();
                    }

                    break;
                case SituationGaugeMoveEffectType.Left:
                    foreach (var p in situationGaugeMoveEffectLeftParticle.gameObject.ChildrenAndSelf()
                        .OfComponent<ParticleSystem>())
                    {
                        if (p == null) continue;
                        var main = p.main;
                        main.loop = isDisplay;
                        if (isDisplay)
                            p.Play();
                    }

                    break;
            }
        }

        /// <summary>
        /// UIのフェードアウトを行う
        /// </summary>
        /// <param name="duration">（任意）フェードアウトの所要時間</param>
        /// <param name="onFadeCompleted">（任意）フェード完了時のデリゲート</param>
        /// <param name="isBlack">（任意）フェードアウトに使う色が黒か白か</param>
        public void DoFadeOut(float duration, Action onFadeCompleted = null, bool isBlack = true)
        {
            // The gauge's idle particle stops for the fade and restarts only when DoFadeIn
            // completes. The fade image is moved to the last sibling so it draws over every other
            // child, and raycastTarget blocks taps on the UI beneath it during and after the fade.
            situationGaugeNormalEffectParticle.Stop();
            
            fadeImage.transform.SetAsLastSibling();
            fadeImage.raycastTarget = true;
            // Killing the image's running fade first keeps a fade-in and a fade-out from driving
            // the same alpha, and the killed tween's OnComplete does not run. The new fade starts
            // from the current alpha and reaches 1 after duration.
            fadeImage.DOKill(false);
            fadeImage.DOFade(1f, duration).OnComplete(() =>
            {
                if (onFadeCompleted != null)
                    onFadeCompleted();
            });

            // The cutscene fade image is optional and mirrors the main fade with no callback of
            // its own; onFadeCompleted follows only the main image.
            if (cutSceneFadeImage != null)
            {
                cutSceneFadeImage.transform.SetAsLastSibling();
                cutSceneFadeImage.raycastTarget = true;
                cutSceneFadeImage.DOKill(false);
                cutSceneFadeImage.DOFade(1f, duration);
            }
        }

        /// <summary>
        /// UIのフェードインを行う
        /// </summary>
        /// <param name="duration">（任意）フェードインの所要時間</param>
        /// <param name="onFadeCompleted">（任意）フェード完了時のデリゲート</param>
        /// <param name="isBlack">（任意）フェードインに使う色が黒か白か</param>
        public void DoFadeIn(float duration, Action onFadeCompleted = null, bool isBlack = true)
        {
            // Input stays blocked until the image is fully transparent, because raycastTarget is
            // cleared only in OnComplete. The gauge's idle particle and the caller's callback also
            // resume only at that point.
            fadeImage.transform.SetAsLastSibling();
            fadeImage.DOKill(false);
            fadeImage.DOFade(0f, duration).OnComplete(() =>
            {
                fadeImage.raycastTarget = false;
                situationGaugeNormalEffectParticle.Play();
                if (onFadeCompleted != null)
                    onFadeCompleted();
            });

            if (cutSceneFadeImage != null)
            {
                cutSceneFadeImage.transform.SetAsLastSibling();
                cutSceneFadeImage.DOKill(false);
                cutSceneFadeImage.DOFade(0f, duration).OnComplete(() => { cutSceneFadeImage.raycastTarget = false; });
            }
        }

        /// <summary>
        /// 旗艦スキルカットインを出現させる
        /// </summary>
        /// <param name="flagShipSkillId">自艦旗艦スキルID</param>
        /// <param name="friendShipSkillId">同盟艦スキルID</param>
        /// <param name="flagShipSkillName">自艦旗艦スキル名</param>
        /// <param name="friendShipSkillName">同盟艦スキル名</param>
        /// <param name="flagShipSkillEffect">自艦旗艦スキルエフェクト</param>
        /// <param name="friendShipSkillEffect">同盟艦スキルエフェクト</param>
        /// <param name="onCompleted"></param>
        public void ShowEntryMainShipSkill(int flagShipSkillId, int friendShipSkillId, string flagShipSkillName,
            string friendShipSkillName,
            string flagShipSkillEffect, string friendShipSkillEffect, bool isFriend, Action onCompleted)
        {
            // Four parallel lists hold one entry per window to show, the flagship first and then
            // the friend's ship. A side whose skill name is null or empty gets no window. Icons
            // come from the skill cache and may be null.
            List<string> displayNameList = new List<string>();
            List<string> effectList = new List<string>();
            var iconList = new List<Sprite>();
            List<bool> isFlagList = new List<bool>();

            if (!string.IsNullOrEmpty(flagShipSkillName))
            {
                displayNameList.Add(flagShipSkillName);
                effectList.Add(flagShipSkillEffect);
                iconList.Add(GetSkillIconSprite(flagShipSkillId));
                isFlagList.Add(true);
            }

            if (!string.IsNullOrEmpty(friendShipSkillName))
            {
                displayNameList.Add(friendShipSkillName);
                effectList.Add(friendShipSkillEffect);
                iconList.Add(GetSkillIconSprite(friendShipSkillId));
                isFlagList.Add(false);
            }

            // With no window to show, the callback runs at once, so callers can always wait on
            // onCompleted.
            if (displayNameList.Count == 0)
            {
                onCompleted();
                return;
            }

            var initialDelay = battleUIParameter.EntryMainSkillDelay;
            var totalCount = displayNameList.Count;
            var showTotalDuration = initialDelay +
                                    (totalCount - 1) * battleUIParameter.EntryMainSkillWindowStayDuration;
            for (var i = 0; i < displayNameList.Count; i++)
            {
                var index = i;
                var displayName = displayNameList[i];
                var effect = effectList[i];
                var icon = iconList[i];
                var isFlag = isFlagList[i];

                // All windows are instantiated in the same frame under entryEncountGroupTr. The
                // flagship window sits at EntryMainShipSkillUIHeight and the friend window at
                // EntryFriendMainShipUIHeight, and the isFriend flag is passed to every window.
                var window = Instantiate(battleUIPrefabs.EntrySkillWindowPrefab, entryEncountGroupTr, false);
                if (isFlag)
                {
                    window.anchoredPosition = new Vector2(0f, battleUIParameter.EntryMainShipSkillUIHeight);
                }
                else
                {
                    window.anchoredPosition = new Vector2(0f, battleUIParameter.EntryFriendMainShipUIHeight);
                }

                var controller = window.GetComponent<BattleSkillWindowController>();
                controller.SetAppearance(isFlag, displayName, effect, icon, isFriend);

                var animator = window.GetComponent<Animator>();
                // Only the last window's animator completes the call. With both skills present,
                // onCompleted runs when the friend window's animation ends and the flagship
                // window's end is ignored. index is copied inside the loop because every lambda
                // would otherwise share the for loop's single i.
                animator.EndAsObservable().Subscribe(info =>
                {
                    if (index == totalCount - 1)
                    {
                        onCompleted();
                    }
                });
            }
        }

        /// <summary>
        /// 旗艦スキルカットインを消す
        /// </summary>
        public void RemoveEntryFlagShipSkillWindow()
        {
            // Only direct children whose names end in "(Clone)", the suffix Unity gives
            // instantiated objects, are destroyed. The skill windows and encounter UI created
            // under this group are removed, while the group's children placed in the scene stay.
            entryEncountGroupTr.gameObject.Children()
                .Where(x => x.name.EndsWith("(Clone)"))
                .Destroy();
        }

        /// <summary>
        /// 通常マップ移動UIを出現させる。
        /// </summary>
        public void ShowEncountNormalUI()
        {
            // The instance is parented under entryEncountGroupTr, so
            // RemoveEntryFlagShipSkillWindow also removes it.
            RectTransform encountNormalRtTr = Instantiate(encountNormalPrefabTr, entryEncountGroupTr, false);
            var animator = encountNormalRtTr.GetComponent<Animator>();
            encountNormalRtTr.OnDestroyAsObservable();
        }

        /// <summary>
        /// 敵旗艦スキルウインドウ出現
        /// </summary>
        /// <param name="skillId">Skill identifier.</param>
        /// <param name="skillName">Skill name.</param>
        public void ShowEncountEnemyFlagShipSkillWindow(int skillId, string skillName, string skillEffect,
            Action onCompleted)
        {
            // A skill id of 0 means the enemy flagship has no skill; the callback runs immediately
            // so the caller's flow continues.
            if (skillId == 0)
            {
                onCompleted();
                return;
            }

            var icon = GetSkillIconSprite(skillId);
            var window = Instantiate(battleUIPrefabs.EncountEnemySkillWindowPrefab, entryEncountGroupTr, false);
            // The window is placed at a fixed x offset and at the flagship skill height.
            // onCompleted runs when its animator's end observable emits and must not be null.
            window.anchoredPosition = new Vector2(1982f, battleUIParameter.EntryMainShipSkillUIHeight);
            var controller = window.GetComponent<BattleSkillWindowController>();
            controller.SetAppearance(true, skillName, skillEffect, icon, false);
            var animator = window.GetComponent<Animator>();
            animator.EndAsObservable().Subscribe(info =>
            {
                onCompleted();
            });
        }

        /// <summary>
        /// 索敵演出の一つとして敵艦隊の名前とHPを表示する
        /// </summary>
        /// <param name="enemyShipList">敵艦のリスト</param>
        public void ShowEncountEnemyInfo(List<BattleLogicShipData> enemyShipList)
        {
            // One callback per enemy ship with a 0.1 s gap, so the n-th ship's window appears n ×
            // 0.1 s after the sequence starts, on scaled time. Each callback gets its own
            // enemyShip because C# gives a foreach loop a fresh variable per iteration.
            var t = DOTween.Sequence();

            foreach (var enemyShip in enemyShipList)
            {
                t.AppendCallback(() =>
                {
                    var window = Instantiate(battleUIPrefabs.EncountEnemyShipInfoWindowPrefab, cutSceneCanvasTr, false);
                    // Rows step down 80 units per ship index, starting 30 below
                    // EntryMainShipSkillUIHeight; with that height at 0, Index 2 is placed at y =
                    // −190. Each window removes itself when its Hide state finishes.
                    window.anchoredPosition = new Vector2(0f, battleUIParameter.EntryMainShipSkillUIHeight - 30f - enemyShip.Index * 80);
                    var controller = window.GetComponent<BattleEnemyWindowController>();
                    controller.SetAppearance(enemyShip);
                    var animator = window.GetComponent<Animator>();
                    animator.DestroyWhenFinished("Hide"); // 「Hide」のステートが終了したタイミングで敵艦情報を削除する
                });
                t.AppendInterval(0.1f);
            }

            t.Play();
        }

        /// <summary>
        /// 入場時のUIを非アクティブにする
        /// </summary>
        public void SetEntryEncountGroupDisable()
        {
            // Deactivates the whole group, including any windows still animating under it.
            entryEncountGroupTr.gameObject.SetActive(false);
        }

        /// <summary>
        /// 先制演出を表示する
        /// </summary>
        public void ShowFirstAttackResult(BattleEntryType entryType, int resultDetailsIndex, Action onCompleted = null)
        {
            // A Normal entry has no first-attack window, and the optional callback runs at once.
            // PlayerFirstAttack shows the friendly version and every other entry type shows the
            // enemy version.
            if (entryType == BattleEntryType.Normal)
            {
                if (onCompleted != null)
                {
                    onCompleted();
                }
                return;
            }

            var isFriendly = entryType == BattleEntryType.PlayerFirstAttack;

            var firstAttackResultTr = Instantiate(battleUIPrefabs.FirstAttackWindowPrefab, canvasTr, false);
            firstAttackResultTr.anchoredPosition = new Vector2(0f, 0f);
            var controller = firstAttackResultTr.GetComponent<BattleFirstAttackUIController>();
            controller.SetAppearance(isFriendly, resultDetailsIndex);
            var animator = firstAttackResultTr.GetComponent<Animator>();
            // The callback runs before the window is destroyed, when the animator's Start playback
            // observable emits.
            animator.PlayAsObservable("Start").Subscribe(info =>
            {
                if (onCompleted != null)
                {
                    onCompleted();
                }

                Destroy(firstAttackResultTr.gameObject);
            });
        }

        /// <summary>
        /// 交戦方式をUIで表示
        /// </summary>
        /// <param name="approachType"></param>
        public void ShowApproachType(BattleApproachType approachType, Action onCompleted = null)
        {
            // Unlike ShowFirstAttackResult, every approach type gets a window. The prefab's
            // controller picks the look from approachType, and the window is destroyed right after
            // the optional callback.
            var approachTypeTr = Instantiate(battleUIPrefabs.ApproachTypeWindowPrefab, canvasTr, false);
            approachTypeTr.anchoredPosition = new Vector2(0f, 0f);
            var controller = approachTypeTr.GetComponent<BattleApproachTypeUIController>();
            controller.SetAppearance(approachType);
            var animator = approachTypeTr.GetComponent<Animator>();
            animator.PlayAsObservable("Start").Subscribe(info =>
            {
                if (onCompleted != null)
                {
                    onCompleted();
                }

                Destroy(approachTypeTr.gameObject);
            });
        }

        /// <summary>
        /// バトルのスタートプレートを表示する
        /// </summary>
        public void ShowBattleStartPlate()
        {
            // Only sets the Turn1 trigger; the plate itself comes from the turn animator.
            turnAnimator.SetTrigger("Turn1");
        }

        /// <summary>
        /// ターン数テキストを更新する
        /// </summary>
        /// <param name="turn">ターン数（0は先制ターン）</param>
        /// <param name="isPlayerFirstAttack">自艦隊の先制攻撃か</param>
        public void UpdateTurnText(int turn, bool isPlayerFirstAttack = true)
        {
            // Turn 0 is the opening strike, labeled by who attacks first. Turns 1 to 3 show the
            // turns left as 4 − turn, so turn 1 shows 3 and turn 3 shows 1. Any other turn leaves
            // the previous text and color.
            switch (turn)
            {
                case 0:
                    if (isPlayerFirstAttack)
                    {
                        turnText.text = "先制攻撃";
                        turnText.color = MenuConfig.HighColor;
                    }
                    else
                    {
                        turnText.text = "敵急襲";
                        turnText.color = MenuConfig.LowColor;
                    }
                    break;
                case 1:
                case 2:
                case 3:
                    turnText.text = string.Format("<size=14>あと</size>{0}ターン", 4 - turn);
                    turnText.color = Color.white;
                    break;
            }
        }

        /// <summary>
        /// SDバトルの雰囲気の演出に使うスキルウィンドウを表示する
        /// </summary>
        /// <param name="targetTr"></param>
        /// <param name="isPlayer"></param>
        /// <param name="crewSkillId"></param>
        /// <param name="crewId"></param>
        /// <param name="sameShipCount"></param>
        public void ShowCrewSkillWindow(Transform targetTr, bool isPlayer, int crewSkillId, int crewId,
            int sameShipCount = 1)
        {
            // The canvas width is captured once and reused for every later position adjustment of
            // this window.
            var canvasWidth = canvasTr.sizeDelta.x;

            // Windows for the same ship are stacked by sameShipCount: 1 gives a 40-unit offset, 2
            // gives 75 and 3 gives 110, 35 units apart.
            var popupLocalY = 40 + (sameShipCount - 1) * 35;

            Vector2 targetLocalPos = Vector2.zero;
            // The ship's world position is projected by the world camera to screen pixels, then
            // mapped into canvasTr's local space as seen by uiCamera.
            Vector3 targetScreenPos = worldCamera.WorldToScreenPoint(targetTr.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasTr, targetScreenPos, uiCamera,
                out targetLocalPos);

            var skillWindowTr = Instantiate(battleUIPrefabs.MiniSkillWindowPrefab, otherInfoGroupTr, false);
            skillWindowTr.localPosition = targetLocalPos - new Vector2(0f, popupLocalY);
            var controller = skillWindowTr.GetComponent<BattleMiniSkillWindowController>();
            controller.SetAppearance(isPlayer, crewSkillId, GetSkillIconSprite(crewSkillId));
            controller.AdjustLocalPosition(canvasWidth);

            skillWindowTr.UpdateAsObservable().Subscribe(_ =>
            {
                targetScreenPos = worldCamera.WorldToScreenPoint(targetTr.position);

                // A negative z means the ship is behind the world camera, where the projected
                // point would be mirrored. The window is parked at (5000, 5000), far off screen,
                // until the ship is in front again.
                if (targetScreenPos.z < 0f)
                {
                    skillWindowTr.localPosition = new Vector3(5000, 5000, 0);
                    return;
                }

                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasTr, targetScreenPos, uiCamera,
                    out targetLocalPos);
                // Each frame the window sits popupLocalY above the ship's projected point.
                skillWindowTr.localPosition = targetLocalPos + new Vector2(0f, popupLocalY);
                controller.AdjustLocalPosition(canvasWidth);
            });

            var animator = skillWindowTr.GetComponent<Animator>();
            // The window is destroyed once the Start playback observable emits, and its per-frame
            // follow subscription ends with it.
            animator.PlayAsObservable("Start").Subscribe(info =>
            {
                Destroy(skillWindowTr.gameObject);
            });
        }

        /// <summary>
        /// 演出に使うスキル名を隠す
        /// </summary>
        public void HideSkillName()
        {
            // Does nothing while no skill name animator is stored. Otherwise it plays Hide and
            // leaves the animator to destroy its object when the animation is finished.
            if (skillNameAnimator != null)
            {
                skillNameAnimator.Play("Hide");
                skillNameAnimator.DestroyWhenFinished();
            }
        }


        /// <summary>
        /// SD演出のためのカットインを表示する
        /// </summary>
        /// <param name="isPlayer"></param>
        /// <param name="shipSkillId"></param>
        /// <param name="shipName"></param>
        public void ShowShipSkillCutInForSD(bool isPlayer, int shipSkillId, string shipName)
        {
            // Ids of 0 or below show nothing. The description list has at most one entry and is
            // empty when the skill master is unknown. Player and enemy use different prefabs but
            // the same anchored position, (0, −250) under frontInfoGroupTr.
            if (shipSkillId <= 0) return;

            //カットインの演出アニメーションが終わり次第、効果テキストを切り替える
            List<string> attackEffectDescriptions = new List<string>();
            var skillMaster = BattleLogicMasterModel.Instance.GetShipSkillMasterById(shipSkillId);
            if (skillMaster != null)
                attackEffectDescriptions.Add(BattleLogicShipSkillManager.GetAttackEffectDescription(skillMaster));

            float localX = 0f, localY = -100f;
            RectTransform cutInTr = null;
            if (isPlayer)
            {
                cutInTr = Instantiate(battleUIPrefabs.SdSkillCutInPlayerPrefab, frontInfoGroupTr, false);
                cutInTr.anchoredPosition = new Vector2(localX, localY - 150f);
            }
            else
            {
                cutInTr = Instantiate(battleUIPrefabs.SdSkillCutInEnemyPrefab, frontInfoGroupTr, false);
                cutInTr.anchoredPosition = new Vector2(localX, localY - 150f);
            }

            var controller = cutInTr.GetComponent<BattleCutInForSDController>();
            // The true flag marks this SD-screen use; the cutscene variant below passes false.
            controller.ShowCutIn(shipSkillId, GetSkillIconSprite(shipSkillId), shipName, true, attackEffectDescriptions);
        }

        /// <summary>
        /// カットシーン中に表示するシリアスSD演出のためのカットイン
        /// </summary>
        /// <param name="isPlayer"></param>
        /// <param name="shipSkillId"></param>
        /// <param name="shipName"></param>
        public void ShowShipSkillCutInForCutScene(bool isPlayer, int shipSkillId, string shipName)
        {
            // Same flow as ShowShipSkillCutInForSD, but placed at (0, −40) under
            // cutSceneOtherInfoGroupTr, where ClearCutsceneOtherInfo can remove it.
            if (shipSkillId <= 0) return;

            //カットインの演出アニメーションが終わり次第、効果テキストを切り替える
            List<string> attackEffectDescriptions = new List<string>();
            var skillMaster = BattleLogicMasterModel.Instance.GetShipSkillMasterById(shipSkillId);
            if (skillMaster != null)
                attackEffectDescriptions.Add(BattleLogicShipSkillManager.GetAttackEffectDescription(skillMaster));

            float localX = 0f, localY = -40f;
            RectTransform cutInTr = null;
            if (isPlayer)
            {
                cutInTr = Instantiate(battleUIPrefabs.SdSkillCutInPlayerPrefab, cutSceneOtherInfoGroupTr, false);
                cutInTr.anchoredPosition = new Vector2(localX, localY);
            }
            else
            {
                cutInTr = Instantiate(battleUIPrefabs.SdSkillCutInEnemyPrefab, cutSceneOtherInfoGroupTr, false);
                cutInTr.anchoredPosition = new Vector2(localX, localY);
            }

            var controller = cutInTr.GetComponent<BattleCutInForSDController>();
            controller.ShowCutIn(shipSkillId, GetSkillIconSprite(shipSkillId), shipName, false, attackEffectDescriptions);
        }

        public void ClearCutsceneOtherInfo()
        {
            // Destroys every direct child of the cutscene info group, including cut-ins from
            // ShowShipSkillCutInForCutScene.
            cutSceneOtherInfoGroupTr.gameObject.Children().Destroy();
        }

        /// <summary>
        ///  シリアスSD演出用スキルカットインを表示する
        /// </summary>
        public void ShowCutInForCutScene(int crewId, int skillId, BattleCutSceneType cutSceneType, int seed)
        {
            // Prepares a crew cut-in but does not play it; ShowCrewCutInForCutScene plays it. An
            // unknown crew clears the stored controller, but a missing cached icon or a missing
            // cutscene voice returns without touching it, so a controller from an earlier call
            // stays stored. The crew icon must have been loaded by StartToLoadCrewIcon beforehand.
            LHDebug.Log("CutSceneカットイン開始");
            var crewMaster = BattleLogicMasterModel.Instance.GetCrewMasterById(crewId);
            LHDebug.Log("CutSceneカットイン　クルーマスター取得");
            //存在しないcrewMasterだった場合処理を終了
            if (crewMaster == null)
            {
                cutInForCutSceneController = null;
                return;
            }

            var iconSprite = GetCrewIconSprite(crewId);
            if (iconSprite == null) return;

            if (!BattleVoiceManager.Instance.HasCutsceneVoice(crewId, cutSceneType))
            {
                LHDebug.Log("CutSceneカットイン セリフがないため出さない");
                return;
            }

            var countryId = crewMaster.CountryId;
            // The large flag sprite comes from the crew's country resource.
            var flagIcon = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetCountryResource(countryId)
                .CrewPartsFlag.Large;

            var name = crewMaster.Name;
            LHDebug.Log("CutSceneカットイン 旗アイコン取得");
            var cutInTr = Instantiate(battleUIPrefabs.CutSceneSkillCutInPrefab, cutSceneCanvasTr, false);
            // The controller is kept so the Show, Hide and Remove methods below can act on this
            // cut-in.
            cutInForCutSceneController = cutInTr.GetComponent<BattleCutInForCutSceneController>();
            cutInForCutSceneController.SetAppearance(iconSprite, flagIcon, name, crewId, cutSceneType, seed);
        }

        /// <summary>
        ///  シリアスSD演出用スキルカットインを出現させる
        /// </summary>
        public void ShowCrewCutInForCutScene()
        {
            // Plays the entrance of the cut-in prepared by ShowCutInForCutScene; with nothing
            // prepared it does nothing.
            if (cutInForCutSceneController != null)
            {
                cutInForCutSceneController.ShowCutIn(); //登場演出
                LHDebug.Log("CutSceneカットイン表示");
            }
        }
        
        /// <summary>
        ///  シリアスSD演出用スキルカットインを非表示にする
        /// </summary>
        public void HideCrewCutInForCutScene()
        {
            if (cutInForCutSceneController != null)
            {
                // Plays the exit and then forgets the controller, so a later
                // RemoveCrewCutInForCutScene has nothing to destroy. This method does not destroy
                // the object itself.
                cutInForCutSceneController.CloseCutIn(); //退場演出
                LHDebug.Log("CutSceneカットイン非表示");
                cutInForCutSceneController = null;
            }
        }
        
        /// <summary>
        ///  シリアスSD演出用スキルカットインを削除する
        /// </summary>
        public void RemoveCrewCutInForCutScene()
        {
            if (cutInForCutSceneController != null)
            {
                // Destroys the cut-in at once, with no exit animation, and forgets it.
                Destroy(cutInForCutSceneController.gameObject);
                LHDebug.Log("CutSceneカットイン削除");
                cutInForCutSceneController = null;
            }
        }

        /// <summary>
        /// 攻撃エフェクトを消去する
        /// </summary>
        public void RemoveAttackEffectUI()
        {
            // Removes direct children of the canvas whose names start with DamageImage. Ship
            // panels are only faded to alpha 0, so they stay in the lists and can still be
            // addressed by index.
            canvasTr.gameObject.Children()
                .Where(x => x.name.StartsWith("DamageImage"))
                .Destroy();
            foreach (var ship in playersShipInfoTrList)
            {
                var canvasGroup = ship.GetComponent<CanvasGroup>();
                canvasGroup.alpha = 0f;
            }

            foreach (var ship in enemiesShipInfoTrList)
            {
                var canvasGroup = ship.GetComponent<CanvasGroup>();
                canvasGroup.alpha = 0f;
            }
        }

        /// <summary>
        /// クリティカル演出を表示する
        /// </summary>
        /// <param name="targetTr">演出を追従させる艦船のObjectのTransform</param>
        /// <param name="onComplete">演出完了時に呼ばれるdelegate。</param>
        public void ShowCritical(Transform targetTr, Action onComplete = null)
        {
            // During a cutscene it returns without calling onComplete, so a caller waiting on the
            // callback does not get it.
            if (isCutScene) return;

            Vector2 receiverLocalPos = Vector2.zero;
            // This overload of WorldToScreenPoint returns a 2D point, so there is no behind-camera
            // check here, unlike the ship panels and skill windows.
            Vector2 receiverScreenPos = RectTransformUtility.WorldToScreenPoint(worldCamera, targetTr.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasTr, receiverScreenPos, uiCamera,
                out receiverLocalPos);

            var criticalUITr = Instantiate(battleUIPrefabs.CriticalImagePrefab, shipBaseInfoGroupTr, false);
            // The popup sits DamageImageShowHeight above the projected ship point, and the
            // subscription below re-places it every frame.
            criticalUITr.localPosition = receiverLocalPos + new Vector2(0f, battleUIParameter.DamageImageShowHeight);

            var animator = criticalUITr.GetComponent<Animator>();

            // When the animator's end observable emits, onComplete runs before the popup is
            // destroyed; destroying it also ends the follow subscription.
            animator.EndAsObservable().Subscribe(info =>
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                Destroy(criticalUITr.gameObject);
            });

            //対象の追従処理
            criticalUITr.UpdateAsObservable().Subscribe(_ =>
            {
                receiverScreenPos = RectTransformUtility.WorldToScreenPoint(worldCamera, targetTr.position);
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasTr, receiverScreenPos, uiCamera,
                    out receiverLocalPos);
                criticalUITr.localPosition = receiverLocalPos + new Vector2(0f, battleUIParameter.DamageImageShowHeight);
            });
        }
        
        /// <summary>
        /// 艦隊戦ダメージ結果を表示する
        /// </summary>
        /// <param name="parentTr">ダメージ量表示の親Transform</param>
        /// <param name="isAttack">ダメージならtrue, 回復ならfalse</param>
        /// <param name="damage">ダメージ量</param>
        /// <param name="isMiss">ダメージが0の場合true、それ以外はfalse</param>
        /// <param name="isCritical">クリティカルか</param>
        /// <param name="damageNumberType">ダメージ量表示の種類</param>
        /// <param name="onComplete">ダメージ量表示演出完了時に呼ばれるdelegate。</param>
        public void ShowDamage(RectTransform parentTr,bool isAttack, int damage, bool isMiss, bool isCritical,BattleDamageNumberType damageNumberType = BattleDamageNumberType.NormalDamage,
            Action onComplete = null)
        {
            // During a cutscene nothing is shown and onComplete is not called.
            if (isCutScene) return;

            // Heals always use HealAmountPrefab, whatever damageNumberType is. Only an attack of
            // type LargeDamage picks the large prefab, and every other attack uses the normal one.
            // A miss ignores damage and shows the miss image instead.
            if (!isMiss)
            {
                RectTransform prefab = battleUIPrefabs.DamageImagePrefab;
                if (isAttack)
                {
                    if (damageNumberType == BattleDamageNumberType.LargeDamage)
                    {
                        prefab = battleUIPrefabs.DamageImageLargePrefab;
                    }
                    else
                    {
                        prefab = battleUIPrefabs.DamageImagePrefab;
                    }
                }
                else
                {
                    prefab = battleUIPrefabs.HealAmountPrefab;
                }

                // The number is created at the origin of parentTr and has no follow logic of its
                // own; it moves only when parentTr moves.
                var damageTr = Instantiate(prefab, parentTr, false);
                damageTr.localPosition = Vector3.zero;
                var damageEffect = damageTr.GetComponent<BattleDamageImage>();
                damageEffect.Show(damage);
                var damageAnimator = damageTr.GetComponent<Animator>();
                // When the Show playback observable emits, the callback runs and the popup is
                // destroyed.
                damageAnimator.PlayAsObservable("Show").Subscribe(info =>
                    {
                        if (onComplete != null)
                        {
                            onComplete();
                        }

                        Destroy(damageAnimator.gameObject);
                    }
                );
            }
            else
            {
                // Same lifecycle as the damage number, with no value shown.
                var missImageTr = Instantiate(missImagePrefab, parentTr, false);
                missImageTr.localPosition = Vector3.zero;
                var missImageAnimator = missImageTr.GetComponent<Animator>();
                missImageAnimator.PlayAsObservable("Show").Subscribe(info =>
                    {
                        if (onComplete != null)
                        {
                            onComplete();
                        }

                        Destroy(missImageAnimator.gameObject);
                    }
                );
            }
        }

        /// <summary>
        /// TargetMarkを表示状態にする（永続で表示 Updateを回して位置補正）
        /// </summary>
        /// <param name="receiverTr"></param>
        /// <returns></returns>
        public Animator ShowTargetMark(Transform receiverTr, bool isAutoClose = false)
        {
            var targetMarkLocalPos = Vector2.zero;
            // Unlike the other overlays this one uses Camera.main and places the mark on the world
            // canvas. The mark follows the receiver every frame and is destroyed only through
            // CloseTargetMark.
            var targetMarkScreenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, receiverTr.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(worldCanvasTr as RectTransform, targetMarkScreenPos,
                Camera.main,
                out targetMarkLocalPos);

            var targetMarkTr = Instantiate(receiveMarkPrefab, worldCanvasTr, false);
            targetMarkTr.localPosition = targetMarkLocalPos;

            targetMarkTr.gameObject.UpdateAsObservable().Subscribe(_ =>
            {
                var currentLocalPos = Vector2.zero;
                var currentScreenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, receiverTr.position);
                RectTransformUtility.ScreenPointToLocalPointInRectangle(worldCanvasTr as RectTransform,
                    currentScreenPos, Camera.main,
                    out currentLocalPos);
                targetMarkTr.localPosition = currentLocalPos;
            });

            var animator = targetMarkTr.GetComponent<Animator>();
            animator.SetTrigger("Start");

            // With isAutoClose the mark is closed at once and null is returned, so the caller has
            // nothing to close. Otherwise the caller must keep the animator and pass it to
            // CloseTargetMark, or the mark keeps following the ship.
            if (isAutoClose)
            {
                CloseTargetMark(animator);
                return null;
            }

            return animator;
        }

        /// <summary>
        /// TargetMarkを消す
        /// </summary>
        /// <param name="targetMarkAnimator"></param>
        public void CloseTargetMark(Animator targetMarkAnimator)
        {
            // Accepts the null returned by ShowTargetMark's auto-close path. The Close trigger
            // starts the exit, and the object is destroyed when the TargetMarkClose state
            // finishes.
            if (targetMarkAnimator != null)
            {
                targetMarkAnimator.SetTrigger("Close");
                targetMarkAnimator.DestroyWhenFinished("TargetMarkClose");
            }
        }

        /// <summary>
        /// 艦基本情報の生成
        /// </summary>
        /// <param name="isPlayer">自艦隊か</param>
        /// <param name="targetTr">追従させる艦のTransform</param>
        /// <param name="shipData">艦データ</param>
        public void CreateShipBaseInfo(bool isPlayer,Transform targetTr,BattleLogicShipData shipData)
        {
            // The panel is positioned in shipBaseInfoGroupTr's own space, ShipBaseInfoShowHeight
            // above the ship's projected point, and is re-placed every frame.
            Vector2 receiverLocalPos = Vector2.zero;
            Vector3 receiverScreenPos = worldCamera.WorldToScreenPoint(targetTr.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(shipBaseInfoGroupTr, receiverScreenPos, uiCamera,
                out receiverLocalPos);

            var shipInfoBaseTr = Instantiate(shipInfoPrefab, shipBaseInfoGroupTr, false);
            shipInfoBaseTr.localPosition = receiverLocalPos + new Vector2(0f, battleUIParameter.ShipBaseInfoShowHeight);

            //対象の追従処理
            shipInfoBaseTr.UpdateAsObservable().Subscribe(_ =>
            {
                receiverScreenPos = worldCamera.WorldToScreenPoint(targetTr.position);
                // 座標異常
                if (receiverScreenPos.z < 0.0f)
                {
                    // A negative z means the ship is behind the camera, so the panel is parked far
                    // off screen instead of appearing at the mirrored point.
                    shipInfoBaseTr.localPosition = new Vector3(5000.0f, 5000.0f, 0.0f);
                }
                else
                {
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(shipBaseInfoGroupTr, receiverScreenPos,
                        uiCamera,
                        out receiverLocalPos);
                    shipInfoBaseTr.localPosition = receiverLocalPos +
                                                   new Vector2(0f, battleUIParameter.ShipBaseInfoShowHeight);
                }
            });

            var controller = shipInfoBaseTr.GetComponent<BattleShipInfoBaseController>();
            // The panel starts with the ship's category and airplane quantity; HP and buffs are
            // set later through the index-based methods.
            controller.Initialize(isPlayer,shipData.Category,shipData.AirplaneQuantity);

            // The panel's position in the list becomes its shipIndex for every later update on
            // this side.
            if (isPlayer)
            {
                playersShipInfoTrList.Add(shipInfoBaseTr);
            }
            else
            {
                enemiesShipInfoTrList.Add(shipInfoBaseTr);
            }
        }
        
        /// <summary>
        /// 艦の基本情報のUIをカットシーン用のCanvasに移す
        /// </summary>
        public void MoveShipBaseInfoToCutSceneCanvas()
        {
            // SetParent with one argument keeps the world position. SetAsFirstSibling puts the
            // group first among the new parent's children, so everything else on that canvas draws
            // over the panels.
            shipBaseInfoGroupTr.SetParent(cutSceneCanvasTr);
            shipBaseInfoGroupTr.SetAsFirstSibling();
        }

        /// <summary>
        /// 艦の基本情報のUIを通常バトル用のCanvasに移す
        /// </summary>
        public void MoveShipBaseInfoToUICanvas()
        {
            // Returns the group to the normal UI canvas, again as its first child so the rest of
            // the UI draws over it.
            shipBaseInfoGroupTr.SetParent(canvasTr);
            shipBaseInfoGroupTr.SetAsFirstSibling();
        }

        public void StartShipInfoBaseSorted()
        {
            // At most every 0.1 s the panels are re-ordered by local y. Each panel, taken in
            // ascending y, is moved to the front of the sibling list, so the highest ends first
            // and the lowest last; y values −10, 0 and 50 end as 50, 0, −10, and the lowest panel
            // draws on top. Enemies are processed after players, so every enemy panel ends up
            // before every player panel and player panels draw over enemy ones.
            shipBaseInfoGroupTr.UpdateAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.1f)).Subscribe(_ =>
            {
                if (playersShipInfoTrList != null)
                {
                    foreach (var t in playersShipInfoTrList.OrderBy(x => x.localPosition.y))
                    {
                        t.SetAsFirstSibling();
                    }
                }

                if (enemiesShipInfoTrList != null)
                {
                    foreach (var t in enemiesShipInfoTrList.OrderBy(x => x.localPosition.y))
                    {
                        t.SetAsFirstSibling();
                    }
                }
            });
        }

        public void ShowShipBaseInfo(bool isPlayer, int shipIndex)
        {
            // Suppressed during cutscenes, and an index at or past the end of the list is ignored.
            if (isCutScene) return;

            RectTransform targetTr;
            if (isPlayer)
            {
                if (shipIndex >= playersShipInfoTrList.Count) return;
                targetTr = playersShipInfoTrList[shipIndex];
            }
            else
            {
                if (shipIndex >= enemiesShipInfoTrList.Count) return;
                targetTr = enemiesShipInfoTrList[shipIndex];
            }

            var mainController = targetTr.GetComponent<BattleShipInfoBaseController>();
            mainController.Show();
        }

        /// <summary>
        /// Returns the RectTransform exposed as DamageNumberGroupTr by the panel's controller, or
        /// null when the index is out of range. Unlike ShowShipBaseInfo, this HP update is not
        /// suppressed during cutscenes.
        /// </summary>
        public RectTransform UpdateShipBaseInfoHP(bool isPlayer, int shipIndex, int maxHp, int currentHp, int damage,
            BattleUIEffectType uiEffectType, bool isSurvived = false)
        {
            RectTransform targetTr;
            if (isPlayer)
            {
                if (shipIndex >= playersShipInfoTrList.Count) return null;
                targetTr = playersShipInfoTrList[shipIndex];
            }
            else
            {
                if (shipIndex >= enemiesShipInfoTrList.Count) return null;
                targetTr = enemiesShipInfoTrList[shipIndex];
            }

            var controller = targetTr.GetComponent<BattleShipInfoBaseController>();
            // The completion callback is empty, so nothing waits for the bar animation.
            controller.UpdateHPBar(maxHp, currentHp, damage, uiEffectType, isSurvived, () =>
            {
            });
            return controller.DamageNumberGroupTr;
        }

        /// <summary>
        /// Out-of-range indexes are ignored, as in the other panel methods.
        /// </summary>
        public void UpdateShipBaseInfoAirplaneCount(bool isPlayer, int shipIndex, int airplaneRestCount)
        {
            RectTransform targetTr;
            if (isPlayer)
            {
                if (shipIndex >= playersShipInfoTrList.Count) return;
                targetTr = playersShipInfoTrList[shipIndex];
            }
            else
            {
                if (shipIndex >= enemiesShipInfoTrList.Count) return;
                targetTr = enemiesShipInfoTrList[shipIndex];
            }

            var controller = targetTr.GetComponent<BattleShipInfoBaseController>();
            controller.UpdateAirplaneCount(airplaneRestCount);
        }

        public void AddBuffIconToShipBase(bool isPlayer, int shipIndex, int skillId)
        {
            // The skill icon must already be cached, otherwise no buff icon is added; this check
            // comes before the index check.
            var skillIcon = GetSkillIconSprite(skillId);
            if (skillIcon == null) return;
            
            RectTransform targetTr;
            if (isPlayer)
            {
                if (shipIndex >= playersShipInfoTrList.Count) return;
                targetTr = playersShipInfoTrList[shipIndex];
            }
            else
            {
                if (shipIndex >= enemiesShipInfoTrList.Count) return;
                targetTr = enemiesShipInfoTrList[shipIndex];
            }

            var controller = targetTr.GetComponent<BattleShipInfoBaseController>();
            controller.AddBuffIcon(skillIcon);
        }
        
        /// <summary>
        /// Removes every buff icon from one panel; out-of-range indexes do nothing.
        /// </summary>
        public void ClearBuffIconOnShipBase(bool isPlayer, int shipIndex)
        {
            RectTransform targetTr;
            if (isPlayer)
            {
                if (shipIndex >= playersShipInfoTrList.Count) return;
                targetTr = playersShipInfoTrList[shipIndex];
            }
            else
            {
                if (shipIndex >= enemiesShipInfoTrList.Count) return;
                targetTr = enemiesShipInfoTrList[shipIndex];
            }

            var controller = targetTr.GetComponent<BattleShipInfoBaseController>();
            controller.ClearBuffIcons();
        }

        /// <summary>
        /// バトルログリストへ追加
        /// </summary>
        /// <param name="battleLogList">バトルログリスト</param>
        public void AddBattleLogList(List<string> battleLogList, bool isShowLatestLog)
        {
            // Entries are appended in order. With isShowLatestLog the last entry also goes to the
            // banner: an empty list gives null and skips the banner, but an empty string is still
            // shown even though AddBattleLog drops it from the list.
            foreach (var battleLog in battleLogList)
            {
                AddBattleLog(battleLog);
            }

            if (isShowLatestLog)
            {
                var lastLog = battleLogList.LastOrDefault();
                if (lastLog != null)
                {
                    ShowLatestBattleLog(lastLog);
                }
            }
        }

        /// <summary>
        /// バトルログリストへの追加（遅延処理）
        /// </summary>
        /// <param name="battleLogString">バトルログ</param>
        private void AddBattleLog(string battleLogString)
        {
            // Null or empty entries are dropped before anything is created.
            if (string.IsNullOrEmpty(battleLogString)) return;

            // 一番下にスクロールされていたら、追加後も一番下にスクロールするようにする
            float normalizedPosition = battleLogScrollRect.verticalNormalizedPosition;

            // バトルログの１件分を追加
            BattleLogController battleLog =
                Instantiate(battleLogPrefab, battleLogContent, false);
            // The scroll position was read before the new entry was added; in a ScrollRect, 0
            // means scrolled to the bottom. The check waits one frame so the layout already
            // includes the new entry.
            battleLog.Setup(battleLogString);

            // １フレーム遅延させてから、一番下にスクロールさせる
            Observable.NextFrame().Subscribe(_ =>
            {
                // Only a reader already at the bottom (below 0.01) is carried to the new bottom,
                // and anyone scrolled up keeps their place. SetUpdate(Normal, true) makes the 0.3
                // s scroll ignore Time.timeScale, so it also runs while paused. AddTo(this) drops
                // the pending callback if the manager is destroyed first.
                if (normalizedPosition < 0.01f)
                {
                    battleLogScrollRect.DOVerticalNormalizedPos(0f, 0.3f).SetUpdate(UpdateType.Normal, true);
                }
            }).AddTo(this);
        }
        
        /// <summary>
        /// 最新のバトルログを一時表示する
        /// </summary>
        private void ShowLatestBattleLog(string battleLogString)
        {
            // Stops tweens already running on the banner, then shows the new text right away. The
            // new sequence fades in for 0.5 s, holds for 2.5 s and fades out for 0.5 s, 3.5 s in
            // all on scaled time.
            latestBattleLogBGCanvasGroup.DOKill(false);
            latestBattleLogText.text = battleLogString;
            
            Sequence s = DOTween.Sequence();

            s.Append(latestBattleLogBGCanvasGroup.DOFade(1f, 0.5f));
            s.AppendInterval(2.5f);
            s.Append(latestBattleLogBGCanvasGroup.DOFade(0f, 0.5f));

            s.Play();
        }

        /// <summary>
        /// バトル開始アニメーション
        /// </summary>
        public void ShowBattleStart(Action onAnimationCompleted)
        {
            // When the animator's end observable emits, the callback runs and then the instance is
            // destroyed; onAnimationCompleted must not be null.
            RectTransform battleStartTr = Instantiate(battleStartPrefab, otherInfoGroupTr, false);
            Animator battleStartAnimator = battleStartTr.GetComponent<Animator>();
            battleStartAnimator.EndAsObservable().Subscribe(info =>
            {
                onAnimationCompleted();
                Destroy(battleStartTr.gameObject);
            });
        }
        
        /// <summary>
        /// バトル終了アニメーション
        /// </summary>
        public void ShowBattleEnd(Action onAnimationCompleted)
        {
            // Same as ShowBattleStart, but placed under battleEndHolderTr.
            RectTransform battleEndTr = Instantiate(battleEndPrefab, battleEndHolderTr, false);
            Animator battleEndAnimator = battleEndTr.GetComponent<Animator>();
            battleEndAnimator.EndAsObservable().Subscribe(info =>
            {
                onAnimationCompleted();
                Destroy(battleEndTr.gameObject);
            });
        }

        /// <summary>
        /// UI関連オブジェクトのActiveを設定する
        /// </summary>
        /// <param name="isActive"></param>
        public void ActivateUIItems(bool isActive)
        {
            // true selects the battle UI, with its camera and raycaster on and the cutscene camera
            // and raycaster off; false inverts both. The gauge particle objects are active only
            // together with the battle UI.
            uiCamera.gameObject.SetActive(isActive);
            canvasTr.GetComponent<GraphicRaycaster>().enabled = isActive;

            cutSceneUICamera.gameObject.SetActive(!isActive);
            cutSceneCanvasTr.GetComponent<GraphicRaycaster>().enabled = !isActive;

            situationGaugeNormalEffectParticle.gameObject.SetActive(isActive);
            situationGaugeMoveEffectParticle.gameObject.SetActive(isActive);
            situationGaugeMoveEffectLeftParticle.gameObject.SetActive(isActive);
            situationGaugeMoveEffectRightParticle.gameObject.SetActive(isActive);
        }

        #endregion

        /// <summary>
        /// 戦局ゲージ変動エフェクトの種類
        /// </summary>
        private enum SituationGaugeMoveEffectType
        {
            /// <summary>
            /// None has no case in ShowOrHideSituationGaugeMoveEffect, so passing it does nothing.
            /// </summary>
            None = 0,
            Core = 1,
            Right = 2,
            Left = 3,
        }

        /// <summary>
        /// 戦局ゲージの状態
        /// </summary>
        private enum SituationGaugeStateType
        {
            /// <summary>
            /// No member has the value 0, so situationState's default matches none of them and the
            /// first completed gauge update always instantiates a state text.
            /// </summary>
            SuperAdvantage = 1,
            Advantage = 2,
            Neutral = 3,
            Disadvantage = 4,
            SuperDisadvantage = 5,
        }
    }
}
