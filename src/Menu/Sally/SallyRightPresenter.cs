namespace Marine.Menu.Sally
{
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using Marine.Menu.Sally.Popup;
    using Marine.Menu.Stage.Area;
    using Marine.Menu.Daily;
    using Marine.Menu.Tree;
    using Marine.Menu.Competition;

    /// <summary>
    /// The right-hand panel of the stage select screens (area, daily, tree and competition): the
    /// selected stage's title, recommended capability, time, weather and needed stamina, and
    /// either its rewards or its enemy fleet. The enemy button switches between the two.
    /// </summary>
    public class SallyRightPresenter : MonoBehaviour
    {
        [SerializeField]
        private Text title;

        [SerializeField]
        private Text recommendedCapability;

        [SerializeField]
        private Text needStamina;

        [SerializeField]
        private TimeIconView timeIcon;

        [SerializeField]
        private WeatherIconView weatherIcon;

        [SerializeField]
        private GameObject bossIcon;

        /// <summary>
        /// 敵戦力を見るボタン
        /// </summary>
        [SerializeField]
        private Button enemyButton;

        /// <summary>
        /// 戦利品の表示
        /// </summary>
        [SerializeField]
        private GameObject rewardLayer;

        /// <summary>
        /// 敵艦隊の表示
        /// </summary>
        [SerializeField]
        private GameObject enemyLayer;

        [SerializeField]
        private Text enemyFormation;

        /// <summary>
        /// 敵艦の艦種 (one line a ship)
        /// </summary>
        [SerializeField]
        private Text enemyShips;

        /// <summary>
        /// ステージ報酬の親
        /// </summary>
        [SerializeField]
        private RectTransform rewardBase;

        [SerializeField]
        private StageReward rewardPrefab;

        /// <summary>
        /// 撃破評価報酬 (tap: the conditions popup)
        /// </summary>
        [SerializeField]
        private StageReward clearRankReward;

        /// <summary>
        /// 初回報酬
        /// </summary>
        [SerializeField]
        private StageReward firstClearReward;

        [SerializeField]
        private RewardEvaluationPresenter rewardEvaluationPrefab;

        private readonly List<StageReward> rewardList = new List<StageReward>();

        private string battleTitle = string.Empty;

        private RewardModel clearRankRewardModel;

        private bool[] isQuotas;

        /// <summary>
        /// 初期化: the rewards show first.
        /// </summary>
        public void OnInitialized()
        {
            ShowEnemy(false);
        }

        /// <summary>
        /// Loadが終わったタイミング: the buttons start to answer.
        /// </summary>
        public void OnLoadCompleted()
        {
            enemyButton.OnClickAsObservableWithTime().Subscribe(_ => { ShowEnemy(!enemyLayer.activeSelf); }).AddTo(this);

            clearRankReward.Button.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                if (clearRankRewardModel != null)
                {
                    RewardEvaluationPresenter.Create(rewardEvaluationPrefab, clearRankRewardModel, isQuotas);
                }
            }).AddTo(this);
        }

        /// <summary>
        /// 本マップのステージ. The title is "area-stage name", as on the stage button.
        /// </summary>
        public void SetAreaData(int areaId, AreaStageModel model)
        {
            if (model == null)
            {
                return;
            }
            SetStage(string.Format("{0}-{1} {2}", areaId, model.Id, model.Name), model.RecommendedCapability,
                (int)model.TimeType, (int)model.WeatherType, model.IsBoss, model.Enemy);
            SetRewards(model.AreaRewards, model.ClearRankReward, model.FirstClearReward, model.IsQuotas);
        }

        /// <summary>
        /// 海軍演習のステージ: all rewards in one row.
        /// </summary>
        public void SetDailyData(DailyStageModel model)
        {
            if (model == null)
            {
                return;
            }
            SetStage(model.Name, model.RecommendedCapability, model.TimeType, model.WeatherType, model.IsBoss, model.Enemy);
            SetRewards(model.RewardModel, null, null, model.IsQuotas);
        }

        /// <summary>
        /// 任務の樹のステージ
        /// </summary>
        public void SetTreeData(TreeStageModel model)
        {
            if (model == null)
            {
                return;
            }
            SetStage(model.StageName, model.RecommendedCapability, model.TimeType, model.WeatherType, model.IsBoss, model.Enemy);
            SetRewards(model.AreaRewards, model.ClearRankReward, model.FirstClearReward, model.IsQuotas);
        }

        /// <summary>
        /// 争奪戦のステージ: all rewards in one row.
        /// </summary>
        public void SetCompetitionData(CompetitionStageModel model)
        {
            if (model == null)
            {
                return;
            }
            SetStage(model.Name, model.RecommendedCapability, model.TimeType, model.WeatherType, model.IsBoss, model.Enemy);
            SetRewards(model.RewardModel, null, null, model.IsQuotas);
        }

        /// <summary>
        /// 消費燃料. Shown in the low color when the current stamina does not cover it.
        /// </summary>
        public void SetNeedStamina(int need, int current)
        {
            needStamina.text = need.ToString();
            needStamina.color = current < need ? MenuConfig.LowColor : MenuConfig.DefaultColor;
        }

        /// <summary>
        /// The title of the selected stage (the consecutive sally report shows it).
        /// </summary>
        public string GetBattleTitle()
        {
            return battleTitle;
        }

        /// <summary>
        /// Shows the enemy fleet in place of the rewards, or the rewards again.
        /// </summary>
        private void ShowEnemy(bool isShow)
        {
            enemyLayer.SetActive(isShow);
            rewardLayer.SetActive(!isShow);
        }

        private void SetStage(string stageTitle, int capability, int timeType, int weatherType, bool isBoss, SallyEnemyModel enemy)
        {
            battleTitle = stageTitle;
            title.text = stageTitle;
            recommendedCapability.text = capability.ToString();
            bossIcon.SetActive(isBoss);

            // Type 0 means no time (weather) is set, and the icon is hidden.
            timeIcon.gameObject.SetActive(timeType != (int)StageTimeType.None);
            if (timeType != (int)StageTimeType.None)
            {
                timeIcon.SetIcon(timeType);
            }
            weatherIcon.gameObject.SetActive(weatherType != (int)StageWeatherType.None);
            if (weatherType != (int)StageWeatherType.None)
            {
                weatherIcon.SetIcon(weatherType);
            }

            enemyFormation.text = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetFormation(enemy.FormationId).FormationName;
            enemyShips.text = string.Join("\n", enemy.ShipList.Select(ship => ship.CategoryName).ToArray());
        }

        /// <summary>
        /// Stage rewards go under rewardBase, one icon each; the evaluation and first clear rewards
        /// have their own icons, hidden when the stage has none.
        /// </summary>
        private void SetRewards(RewardModel[] rewards, RewardModel clearRank, RewardModel firstClear, bool[] quotas)
        {
            foreach (var icon in rewardList)
            {
                Destroy(icon.gameObject);
            }
            rewardList.Clear();
            foreach (var reward in rewards)
            {
                var icon = Instantiate(rewardPrefab, rewardBase, false);
                icon.Initialize(reward);
                rewardList.Add(icon);
            }

            clearRankRewardModel = clearRank;
            isQuotas = quotas;
            clearRankReward.gameObject.SetActive(clearRank != null);
            if (clearRank != null)
            {
                clearRankReward.Initialize(clearRank);
            }
            firstClearReward.gameObject.SetActive(firstClear != null);
            if (firstClear != null)
            {
                firstClearReward.Initialize(firstClear);
            }
        }
    }
}
