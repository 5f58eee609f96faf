/*
 * Drives the post-battle result screen as a series of steps, each advanced by the next button.
 * ApplyInformation fills the ship icons, the fleet HP panels and the mode-specific detail panel
 * from a BattleResultPhaseScript, hooks the star, rank and reward callbacks onto the animator
 * controller, subscribes both buttons, and then starts the rank step. Every step follows the same
 * handshake: clear isOKButtonValid, fire a canvas Animator trigger, and when the animation ends
 * record the new BattleResultProgress and re-enable the button. The quest, PvP and competition
 * handlers read that progress to choose the next step, so the steps must run in their fixed order.
 * Apart from the tutorial branch, each flow ends by leaving the scene, sometimes after a manual or
 * friend-request popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using VELBEVEX;
using Marine.Battle.Script;
using Marine.Battle.Logic;
using Marine.Tutorial;
using Marine.Menu;

namespace Marine.Battle.Result
{
    /// <summary>
    /// Scene singleton; other code can reach it through the SingletonMonoBehaviour base, for
    /// example to get UICamera.
    /// </summary>
    public class BattleResultManager : SingletonMonoBehaviour<BattleResultManager> 
    {
        /// <summary>
        /// Marks the last animation step that finished. The next-button handlers switch on it to
        /// choose what the following press does. OriginalResultShown is only reached by the PvP and
        /// competition flows, so the quest handler has no case for it.
        /// </summary>
        enum BattleResultProgress
    	{
		    Start = 1,
		    RankShown,
		    ShipIconShown,
		    RewardsShown,
		    OriginalResultShown
    	}

        [SerializeField]
        [Header("デバッグ用")]
        BattleDebugParameter debugParameter;

        [SerializeField]
        [Header("達成した条件表示テキスト")]
        Text[] achievedTextArray;

        [SerializeField]
        [Header("達成した数の★Animator")]
        Animator[] achievedStarAnimatorArray;

        [SerializeField]
        [Header("ResultWindow Animatorオブジェクト")]
        BattleResultAnimatorController battleResultAnimatorController;

        [SerializeField]
        [Header("報酬アイテム表示プレハブ")]
        RectTransform rewardItemPrefabTr;

        [SerializeField]
        [Header("報酬アイテム表示欄")]
        RectTransform rewardItemHolder1Tr;

        [SerializeField]
        Text rewardItemSubtitle1Text;

        [SerializeField]
        RectTransform rewardGroup1Tr;

        [SerializeField]
        RectTransform rewardItemHolder2Tr;

        [SerializeField]
        Text rewardItemSubtitle2Text;

        [SerializeField]
        RectTransform rewardGroup2Tr;

        [SerializeField]
        RectTransform rewardItemHolder3Tr;

        [SerializeField]
        Text rewardItemSubtitle3Text;

        [SerializeField]
        RectTransform rewardGroup3Tr;

        [SerializeField]
        BattleResultFleetInfoController playerFleetInfoController;

        [SerializeField]
        BattleResultFleetInfoController enemyFleetInfoController;

        [SerializeField]
        [Header("プレイヤー艦アイコン")]
        BattleResultShipIconController[] playerShipIconArray;

        [SerializeField]
        [Header("エネミー艦アイコン")]
        BattleResultShipIconController[] enemyShipIconArray;

        [SerializeField]
        [Header("MVPアイコン")]
        RectTransform mvpIconPrefabTr;

        [SerializeField]
        [Header("勝敗レベル表現プレハブ")]
        RectTransform[] winOrLoseLevelPrefabArray;

        [SerializeField]
        [Header("ランクプレハブを表示する親オブジェクト")]
        RectTransform placeForRankTr;

        [SerializeField]
        [Header("プレハブを表示するホルダー")]
        RectTransform resultPrefabHolderTr;

        [SerializeField]
        [Header("独自(PvPなど)のリザルト詳細を表示するホルダー")]
        RectTransform originalResultDetailHolderTr;

        [SerializeField]
        [Header("PvP独自リザルトプレハブ")]
        BattlePvpResultController pvpResultDetailPrefab;

        [SerializeField]
        [Header("争奪戦独自リザルトプレハブ")]
        BattleCompetitionResultController competitionResultDetailPrefab;

        [SerializeField]
        [Header("CanvasのAnimator")]
        Animator canvasAnimator;

        [SerializeField]
        [Header("リプレイボタン")]
        Button replayButton;

        [SerializeField]
        [Header("次へ進むボタン")]
        Button nextButton;
        [SerializeField]
        DetailFriendPopupPresenter friendApplicationPopup;

        /// <summary>
        /// Gates both buttons: the click streams drop presses while this is false. It is cleared
        /// whenever an animation starts or the scene is being left, and it is set again only in
        /// animation-end callbacks.
        /// </summary>
        bool isOKButtonValid = false;

        [SerializeField]
        [Header("カメラ")]
        Camera uiCamera;

        public Camera UICamera { get { return uiCamera; } }

        /// <summary>
        /// Written only inside animation-end callbacks, so a step counts as reached only after its
        /// animation has finished.
        /// </summary>
        BattleResultProgress battleResultProgress = BattleResultProgress.Start;

        BattlePvpResultController pvpResultController;

        BattleCompetitionResultController competitionResultController;

        /// <summary>
        /// Used only before the tutorial ends. The first press at ShipIconShown with no rewards
        /// sets it to true, so the following press takes the normal leave path.
        /// </summary>
        bool isTutorialNext;

        void Start()
        {
            
        }

        /// <summary>
        /// Builds the whole result screen from the phase script and the BattleModel singleton, then
        /// starts the first step through ShowRank. Button subscriptions are added here, so it is
        /// expected to run once per result screen.
        /// </summary>
        public void ApplyInformation(BattleResultPhaseScript script)
        {
            // Must run before the reward callbacks fire, because for Daily battles it hides reward
            // groups 2 and 3.
            SetupRewardIconGroup(SingletonClass<BattleModel>.Instance.CurrentBattleType);

            // Used for three things: how many stars shine, which rank prefab is chosen, and the
            // competition panel setup.
            int achievedCount = script.GetAchievedCount();

            // Hides every slot first, so slots beyond the number of ships stay hidden.
            foreach (BattleResultShipIconController icon in playerShipIconArray)
            {
                icon.gameObject.SetActive(false);
            }

            foreach (BattleResultShipIconController icon in enemyShipIconArray)
            {
                icon.gameObject.SetActive(false);
            }

            if (script.PlayerBattleShipList.Count > 0)
            {
                // Ship i goes to slot i, so the ship list must not be longer than
                // playerShipIconArray.
                for (int i = 0; i < script.PlayerBattleShipList.Count; i++)
                {
                    BattleResultShipIconController icon = playerShipIconArray[i];
                    BattleLogicShipData ship = script.PlayerBattleShipList[i];

                    // The flag is true only in competition battles. Enemy icons always receive
                    // false.
                    icon.Setup(ship,
                        SingletonClass<BattleModel>.Instance.CurrentBattleType == BattleModel.BattleType.Competition);

                    icon.gameObject.SetActive(true);
                }
            }
            
            if (script.EnemyBattleShipList.Count > 0)
            {
                for (int i = 0; i < script.EnemyBattleShipList.Count; i++)
                {
                    BattleResultShipIconController icon = enemyShipIconArray[i];
                    BattleLogicShipData ship = script.EnemyBattleShipList[i];

                    icon.Setup(ship, false);

                    icon.gameObject.SetActive(true);
                }
            }

            // Fallback values, used when no PlayerModel is loaded.
            string playerName = "自艦隊";
            int playerGrade = 1;
            int playerLv = 1;
            if (SingletonClass<GameModel>.Instance.PlayerModel != null)
            {
                playerName = SingletonClass<GameModel>.Instance.PlayerModel.Name;
                playerGrade = SingletonClass<GameModel>.Instance.PlayerModel.Grade;
                playerLv = SingletonClass<GameModel>.Instance.PlayerModel.Level;
            }
            // Fleet HP is the sum over all ships. For example, ships with MaxHp 100 and 200 and Hp
            // 40 and 0 give 300 and 40. The player panel always gets difficulty 0.
            int playerMaxHp = script.PlayerBattleShipList.Sum(x => x.MaxHp);
            int playerCurrentHp = script.PlayerBattleShipList.Sum(x => x.Hp);
            playerFleetInfoController.Setup(playerName, playerGrade, playerLv,
                playerMaxHp, playerCurrentHp, 0);

            string enemyName = "敵艦隊";
            int enemyGrade = 1;
            int enemyLv = 1;
            int difficulty = 1;
            // Enemy name, grade, level and difficulty come from the model only when both the enemy
            // data and the field data exist. Otherwise all four keep their defaults, with
            // difficulty 1.
            if (SingletonClass<BattleModel>.Instance.BattleEnemyData != null &&
                SingletonClass<BattleModel>.Instance.BattleFieldData != null)
            {
                enemyName = SingletonClass<BattleModel>.Instance.BattleEnemyData.FleetName;
                enemyGrade = SingletonClass<BattleModel>.Instance.BattleEnemyData.Grade;
                enemyLv = SingletonClass<BattleModel>.Instance.BattleEnemyData.Level;
                difficulty = SingletonClass<BattleModel>.Instance.BattleFieldData.DifficultyId;
            }
            int enemyMaxHp = script.EnemyBattleShipList.Sum(x => x.MaxHp);
            int enemyCurrentHp = script.EnemyBattleShipList.Sum(x => x.Hp);
            enemyFleetInfoController.Setup(enemyName, enemyGrade, enemyLv,
                enemyMaxHp, enemyCurrentHp, difficulty);

            // 結果クラスを表示
            switch(SingletonClass<BattleModel>.Instance.CurrentBattleType)
            {
                // The panel is created under the detail holder now but only shown later, when the
                // ShipIconShown step advances. Other battle types create no panel.
                case BattleModel.BattleType.PvP:
                    pvpResultController = Instantiate<BattlePvpResultController>(pvpResultDetailPrefab,
                        originalResultDetailHolderTr, false);
                    pvpResultController.Setup(SingletonClass<BattleModel>.Instance.BattleResult,
                        SingletonClass<BattleModel>.Instance.SelectedEnemyId,
                        SingletonClass<BattleModel>.Instance.LogicProcessor.IsWon);
                    break;
                case BattleModel.BattleType.Competition:
                    competitionResultController = Instantiate<BattleCompetitionResultController>(competitionResultDetailPrefab,
                        originalResultDetailHolderTr, false);
                    competitionResultController.Setup(SingletonClass<BattleModel>.Instance.BattleResult, achievedCount);
                    break;
            }

            //星表示
            ShowRank();

            // These callbacks are only stored here; battleResultAnimatorController runs them
            // later. If either reference is null, no stars, rank prefab or reward icons are ever
            // created.
            if (battleResultAnimatorController != null && achievedStarAnimatorArray != null)
            {
                battleResultAnimatorController.ShowStarAction = () =>
                    {
                        LHDebug.Log("BattleResult ShowStarAction");

                        foreach (var item in achievedStarAnimatorArray)
                        {
                            // Every star plays its on animation, whether or not it was achieved.
                            item.Play("Star_On", 0, 0f);
                        }
                    };

                battleResultAnimatorController.ShineStarAction = () =>
                    {
                        LHDebug.Log("BattleResult ShineStarAction");

                        // Only the first achievedCount stars shine, capped at the array length.
                        // For example, with 2 achieved and 3 stars, stars 0 and 1 shine.
                        for (int i = 0; i < achievedCount; i++)
                        {
                            if (i < achievedStarAnimatorArray.Length)
                            {
                                achievedStarAnimatorArray[i].Play("Star_Shinining", 0, 0f);
                            }
                        }
                    };

                battleResultAnimatorController.ShowRankAction = () =>
                    {
                        // achievedCount is used directly as an index, so winOrLoseLevelPrefabArray
                        // needs one entry for every possible count starting at 0. A count of 3
                        // picks the fourth prefab.
                        var rankPrefab = GameObject.Instantiate(
                            winOrLoseLevelPrefabArray[achievedCount], placeForRankTr, false);
                        rankPrefab.localPosition = new Vector3(0, 0, 0);

                    };

                battleResultAnimatorController.ShowItemAction = () =>
                    {
                        // Queues one icon-spawning callback per reward with a 0.2 second gap. Area
                        // rewards go to holder 1, rank rewards to holder 2 and special rewards to
                        // holder 3. With 2, 1 and 0 items, icons appear at 0, 0.2 and 0.4 seconds.
                        var sequence = DOTween.Sequence();
                        foreach (var areaRewardItem in script.RewardItemList)
                        {
                            sequence.AppendCallback(() =>
                                {
                                    RectTransform rewardPrefabTr = GameObject.Instantiate(rewardItemPrefabTr,
                                        rewardItemHolder1Tr, false);

                                    var prefabScript =
                                        rewardPrefabTr.GetComponent<BattleRewardItemController>();
                                    prefabScript.Initialize(areaRewardItem);
                                    prefabScript.ShowStart();
                                });
                            sequence.AppendInterval(0.2f);
                        }


                        foreach (var rankRewardItem in script.RankRewardItemList)
                        {
                            sequence.AppendCallback(() =>
                                {
                                    RectTransform rewardPrefabTr = GameObject.Instantiate(rewardItemPrefabTr,
                                        rewardItemHolder2Tr, false);

                                    var prefabScript =
                                        rewardPrefabTr.GetComponent<BattleRewardItemController>();
                                    prefabScript.Initialize(rankRewardItem);
                                    prefabScript.ShowStart();
                                });
                            sequence.AppendInterval(0.2f);
                        }

                        foreach (var initialRewardItem in script.SpecialRewardItemList)
                        {
                            sequence.AppendCallback(() =>
                                {
                                    RectTransform rewardPrefabTr = GameObject.Instantiate(rewardItemPrefabTr,
                                        rewardItemHolder3Tr, false);

                                    var prefabScript =
                                        rewardPrefabTr.GetComponent<BattleRewardItemController>();
                                    prefabScript.Initialize(initialRewardItem);
                                    prefabScript.ShowStart();
                                });
                            sequence.AppendInterval(0.2f);
                        }

                        sequence.Play();
                    };
            }

            // Greys out the condition text for each unmet condition. Entries past the end of
            // achievedTextArray are skipped, and met conditions keep their color.
            for (int i = 0; i < script.AchievedList.Count; i++)
            {
                bool isAchieved = script.AchievedList[i];
                if (achievedTextArray != null && i < achievedTextArray.Length && !isAchieved)
                {
                    achievedTextArray[i].color = Color.gray;
                }
            }

            // Replay marks the model as a replay and fades back to the Battle scene. The flag is
            // cleared first so further presses are ignored during the fade.
            replayButton
                .OnClickAsObservableWithTime(0.5f)
                .Where(x => isOKButtonValid)
                .Subscribe(_ =>
                    {
                        isOKButtonValid = false;

                        SingletonClass<BattleModel>.Instance.IsReplay = true;

                        TransitionManager.FadeIn("Battle", TransitionType.Battle);
                    });
            
            // Replay is unavailable until the tutorial is finished.
            if (!GameManager.IsTutorialEnd) {
                replayButton.gameObject.SetActive(false);
                isTutorialNext = false;
            }

            // Computed once here and captured by the next-button handler. Zero means the reward
            // step is skipped.
            int rewardItemCount = script.RewardItemList.Count + script.RankRewardItemList.Count +
                script.SpecialRewardItemList.Count;

            nextButton.OnClickAsObservableWithTime(0.5f)
                .Where(x => isOKButtonValid)
                .Subscribe(_ =>
                    {
                        // Any battle type other than PvP or Competition, Daily included, uses the
                        // quest flow.
                        switch (SingletonClass<BattleModel>.Instance.CurrentBattleType)
                        {
                            case BattleModel.BattleType.PvP:
                                OnOKButtonPushedAsPvpPlay(script, SingletonClass<BattleModel>.Instance.LogicProcessor.IsWon);
                                break;
                            case BattleModel.BattleType.Competition:
                                OnOKButtonPushedCompetitionPlay(script, SingletonClass<BattleModel>.Instance.LogicProcessor.IsWon, rewardItemCount);
                                break;
                            default:
                                OnOKButtonPushedAsQuestPlay(script, SingletonClass<BattleModel>.Instance.LogicProcessor.IsWon, rewardItemCount,
                                    SingletonClass<BattleModel>.Instance.CurrentBattleType);
                                break;
                        }
                    });
        }

        /// <summary>
        /// First step. It runs from ApplyInformation rather than from a button press, and reaching
        /// RankShown is what lets the first press do anything.
        /// </summary>
        void ShowRank()
        {
            isOKButtonValid = false;

            canvasAnimator.SetTrigger("ShowRank");

            canvasAnimator.EndAsObservable("ShowRank", 0)
                .Subscribe(info =>
                    {
                        battleResultProgress = BattleResultProgress.RankShown;
                        isOKButtonValid = true;
                    });
        }

        /// <summary>
        /// Second step. Face changes, the MVP badge and the HP bar updates all wait until the
        /// ShowShipIcons animation ends.
        /// </summary>
        void ShowShipIcons(BattleResultPhaseScript script)
        {
            isOKButtonValid = false;

            canvasAnimator.SetTrigger("ShowShipIcons");

            canvasAnimator.EndAsObservable("ShowShipIcons", 0)
                .Subscribe(info =>
                    {
                        // ★艦ステータスに応じて、表情変化
                        int index = 0;
                        // Ship and icon are matched by list position, the same pairing
                        // ApplyInformation used.
                        foreach (var ship in script.PlayerBattleShipList)
                        {
                            BattleDamageState damaged = ship.GetDamageState();

                            var icon = playerShipIconArray[index];
                            icon.ShowDamagedEffect(damaged);

                            index++;
                        }

                        index = 0;
                        foreach (var ship in script.EnemyBattleShipList)
                        {
                            BattleDamageState damaged = ship.GetDamageState();

                            var icon = enemyShipIconArray[index];
                            icon.ShowDamagedEffect(damaged);

                            index++;
                        }

                        {
                            int mvpIndex = 0;
                            bool isMvpPlayer = true;
                            // No badge is added when there is no LogicProcessor or when
                            // MvpShipIndex is negative. isMvpPlayer chooses whether the index
                            // refers to the player or enemy slots.
                            if (SingletonClass<BattleModel>.Instance.LogicProcessor != null)
                            {
                                mvpIndex = SingletonClass<BattleModel>.Instance.LogicProcessor.MvpShipIndex;
                                isMvpPlayer = SingletonClass<BattleModel>.Instance.LogicProcessor.IsMvpPlayer;
                                if (mvpIndex >= 0)
                                {
                                    var icon = (isMvpPlayer) ? playerShipIconArray[mvpIndex] : enemyShipIconArray[mvpIndex];

                                    // MVP付加
                                    RectTransform mvpIcon = GameObject.Instantiate(mvpIconPrefabTr,
                                        icon.MvpHolderTr, false);
                                    mvpIcon.localPosition = Vector3.zero;
                                    mvpIcon.GetComponent<Animator>().SetTrigger("Start");
                                }
                            }
                            
                        }

                        // HP bars move to their current values only at this step, after the icons
                        // have been shown.
                        playerFleetInfoController.UpdateHP();
                        enemyFleetInfoController.UpdateHP();

                        battleResultProgress = BattleResultProgress.ShipIconShown;
                        isOKButtonValid = true;

                    });
        }

        /// <summary>
        /// Quest order: RankShown, then ship icons, then rewards if there are any, then leave. With
        /// zero rewards, the press at ShipIconShown leaves straight away, so RewardsShown is never
        /// reached.
        /// </summary>
        void OnOKButtonPushedAsQuestPlay(BattleResultPhaseScript script, bool isWon, int rewardItemCount,
            BattleModel.BattleType type)
        {
            switch (battleResultProgress)
            {
                case BattleResultProgress.RankShown:

                    ShowShipIcons(script);

                    break;
                case BattleResultProgress.ShipIconShown:

                    // もしアイテムが取れていたらリワード表示
                    if (rewardItemCount > 0)
                    {
                        isOKButtonValid = false;

                        // The rewards step sets progress to RewardsShown only when the ShowRewards
                        // state ends, so the next press then takes the leave path.
                        canvasAnimator.SetTrigger("ShowRewards");

                        canvasAnimator.EndAsObservable("ShowRewards", 0)
                            .Subscribe(info =>
                                {
                                    battleResultProgress = BattleResultProgress.RewardsShown;
                                    isOKButtonValid = true;
                                });
                    }
                    else
                    {
                        // もしくはすぐに離脱
                        if (GameManager.IsTutorialEnd || isTutorialNext) {
                            // A win goes straight to the next scene. A loss first opens the
                            // battle-result manual and moves on when it closes. The button stays
                            // disabled afterwards, so no second transition can start.
                            if (isWon) {
                                SingletonClass<BattleModel>.Instance.MoveToAppropriateScene();
                            }
                            else {
                                var model = new ManualModel(ManualType.BattleResut,
                                    SingletonClass<BattleModel>.Instance.BattleResult.ManualDataArray);
                                PopupWindowManager.Manual(model, () => {
                                    SingletonClass<BattleModel>.Instance.MoveToAppropriateScene();
                                });
                            }
                            isOKButtonValid = false;
                        }
                        else {
                            // Tutorial path: progress stays ShipIconShown and the button stays
                            // enabled. Once the tutorial finishes its part, the next press takes
                            // the leave branch above.
                            isTutorialNext = true;
                            // In the BattlePlay1 tutorial stage the result manual is shown before
                            // the tutorial resumes. Other stages resume right away.
                            if (SingletonClass<TutorialModel>.Instance.CurrentProgressType == ProgressType.BattlePlay1) {
                                PopupWindowManager.Manual(SingletonClass<TutorialModel>.Instance.ResultManual, () => {
                                    TutorialManager.Instance.StartTutorial(SingletonClass<TutorialModel>.Instance.CurrentProgressType);
                                });
                            }
                            else {
                                TutorialManager.Instance.StartTutorial(SingletonClass<TutorialModel>.Instance.CurrentProgressType);
                            }
                        }
                    }
                    break;
                // Offers a friend request for the selected friend before leaving, when one is
                // needed. Either way the button is disabled first.
                case BattleResultProgress.RewardsShown:
                    // もしくはすぐに離脱
                    if (IsRequiredToShowFriendApplicationPopup())
                    {
                        isOKButtonValid = false;
                        ShowFriendApplicationPopup(() => SingletonClass<BattleModel>.Instance.MoveToAppropriateScene());
                    }
                    else
                    {
                        isOKButtonValid = false;
                        SingletonClass<BattleModel>.Instance.MoveToAppropriateScene();
                    }
                    break;
            }

        }

        /// <summary>
        /// PvP order: RankShown, then ship icons, then the PvP detail panel, then leave. There is
        /// no reward step.
        /// </summary>
        void OnOKButtonPushedAsPvpPlay(BattleResultPhaseScript script, bool isWin)
        {
            switch (battleResultProgress)
            {
                case BattleResultProgress.RankShown:

                    ShowShipIcons(script);

                    break;
                case BattleResultProgress.ShipIconShown:
                    isOKButtonValid = false;
                    canvasAnimator.SetTrigger("ShowOriginalResult");

                    canvasAnimator.EndAsObservable(null, 0)
                        .Subscribe(info =>
                            {
                                // The null check covers the case where no PvP panel was
                                // instantiated for this screen.
                                if (pvpResultController != null)
                                {
                                    pvpResultController.Show();
                                }

                                battleResultProgress = BattleResultProgress.OriginalResultShown;
                                isOKButtonValid = true;
                            });

                    break;
                case BattleResultProgress.OriginalResultShown:
                    isOKButtonValid = false;

                    // A loss opens the battle-result manual before leaving; a win leaves at once.
                    if (isWin) {
                        SingletonClass<BattleModel>.Instance.MoveToAppropriateScene();
                    }
                    else {
                        var model = new ManualModel(ManualType.BattleResut,
                            SingletonClass<BattleModel>.Instance.BattleResult.ManualDataArray);
                        PopupWindowManager.Manual(model, () => {
                            SingletonClass<BattleModel>.Instance.MoveToAppropriateScene();
                        });
                    }
                    break;
            }

        }

        /// <summary>
        /// Competition order: RankShown, then ship icons, then the competition detail panel, then
        /// rewards if there are any, then leave. When there are rewards, the friend-request check
        /// runs on the final press.
        /// </summary>
        void OnOKButtonPushedCompetitionPlay(BattleResultPhaseScript script, bool isWin, int rewardItemCount)
        {
            switch (battleResultProgress)
            {
                case BattleResultProgress.RankShown:

                    ShowShipIcons(script);

                    break;

                case BattleResultProgress.ShipIconShown:
                    isOKButtonValid = false;
                    canvasAnimator.SetTrigger("ShowOriginalResult");

                    canvasAnimator.EndAsObservable(null, 0)
                        .Subscribe(info =>
                            {
                                if (competitionResultController != null)
                                {
                                    competitionResultController.Show();
                                }

                                battleResultProgress = BattleResultProgress.OriginalResultShown;
                                isOKButtonValid = true;
                            });

                    break;
                case BattleResultProgress.OriginalResultShown:
                    // もしアイテムが取れていたらリワード表示
                    if (rewardItemCount > 0)
                    {
                        // The rewards step runs after the detail panel here, while in the quest
                        // flow it runs after the ship icons.
                        isOKButtonValid = false;

                        canvasAnimator.SetTrigger("ShowRewards");

                        canvasAnimator.EndAsObservable(null, 0)
                            .Subscribe(info =>
                                {
                                    battleResultProgress = BattleResultProgress.RewardsShown;
                                    isOKButtonValid = true;
                                });
                    }
                    else
                    {
                        // もしくはすぐに離脱
                        isOKButtonValid = false;

                        if (isWin) {
                            SingletonClass<BattleModel>.Instance.MoveToAppropriateScene();
                        }
                        else {
                            var model = new ManualModel(ManualType.BattleResut,
                                SingletonClass<BattleModel>.Instance.BattleResult.ManualDataArray);
                            PopupWindowManager.Manual(model, () => {
                                SingletonClass<BattleModel>.Instance.MoveToAppropriateScene();
                            });
                        }
                    }
                    break;
                case BattleResultProgress.RewardsShown:
                    // もしくはすぐに離脱
                    if (IsRequiredToShowFriendApplicationPopup())
                    {
                        isOKButtonValid = false;
                        ShowFriendApplicationPopup(() => SingletonClass<BattleModel>.Instance.MoveToAppropriateScene());
                    }
                    else
                    {
                        isOKButtonValid = false;
                        SingletonClass<BattleModel>.Instance.MoveToAppropriateScene();
                    }
                    break;
            }
        }

        /// <summary>
        /// 報酬アイコンのタイトルなどを設定する
        /// </summary>
        /// <param name="type"></param>
        void SetupRewardIconGroup(BattleModel.BattleType type)
        {
            // Only Daily battles change the layout: they keep just the first reward group and
            // retitle it. Other types keep all three groups as they are.
            switch (type)
            {
                case BattleModel.BattleType.Daily:
                    rewardGroup2Tr.gameObject.SetActive(false);
                    rewardGroup3Tr.gameObject.SetActive(false);
                    rewardItemSubtitle1Text.text = "報酬";
                    break;
            }
        }

        /// <summary>
        /// True only when a friend is selected, their code is not "0", and they are not already a
        /// friend. For example, a FriendCode of "0" returns false, so the scene is left without a
        /// popup.
        /// </summary>
        private bool IsRequiredToShowFriendApplicationPopup()
        {
            var friend = SingletonClass<BattleModel>.Instance.SelectedFriendModel;
            return friend != null && !friend.FriendCode.Equals("0") && !friend.IsFriend;
        }

        /// <summary>
        /// Opens the friend-request popup for the selected friend and passes onFinished through as
        /// its close callback, so the scene change happens only after the popup closes.
        /// </summary>
        private void ShowFriendApplicationPopup(Action onFinished)
        {
            var friend = SingletonClass<BattleModel>.Instance.SelectedFriendModel;
            DetailFriendPopupPresenter.Create(friendApplicationPopup, friend, DetailFriendPopupType.FriendRequest, () =>
            {
                onFinished();
            }, true);
        }
    }
}
