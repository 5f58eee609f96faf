/*
 * Shows the competition-reward result screen. Setup places a rank icon chosen by achievedCount,
 * creates two digit-sprite counters that start at 0, resets two text fields to "0", and stores
 * four point values from the result model. Show then counts all four up from 0 to those stored
 * values. Setup must run before Show, because Show uses the counters that Setup creates and the
 * values it stores. Start makes the bonus label, value and unit texts green.
 */
namespace Marine.Battle.Result
{
    using UnityEngine;
	using UnityEngine.UI;
	using UniRx.Triggers;
	using UniRx;


    /// <summary>
    /// 競争報酬のコントローラ
    /// </summary>
    public class BattleCompetitionResultController : MonoBehaviour 
    {
		/// <summary>
		/// Parent for the rank icon that Setup instantiates.
		/// </summary>
		[SerializeField]
		private RectTransform resultImageHolderTr;

        /// <summary>
        /// 獲得貢献度を表示
        /// </summary>
        [SerializeField]
		private BattleCompetitionResultNumberController getContributionPointControllerPrefab;

		/// <summary>
        /// 戦功評価を表示
        /// </summary>
		[SerializeField]
		private Text battleEvaluationText;

        /// <summary>
        /// 特別ボーナスポイントラベルを表示
        /// </summary>
        [SerializeField]
        private Text specialBonusPointLabel;

        /// <summary>
        /// 特別ボーナスポイントを表示
        /// </summary>
        [SerializeField]
        private Text specialBonusPointText;

        /// <summary>
        /// 特別ボーナスポイント単位を表示
        /// </summary>
        [SerializeField]
        private Text specialBonusPointUnitText;

        /// <summary>
        /// 合計貢献ポイントを表示
        /// </summary>
        [SerializeField]
		private BattleCompetitionResultNumberController totalContributionPointControllerPrefab;

		/// <summary>
        /// 獲得貢献度を表示する場所
        /// </summary>
		[SerializeField]
		private RectTransform getContributionPointHolderTr;

		/// <summary>
        /// 合計貢献ポイントを表示する場所
        /// </summary>
        [SerializeField]
		private RectTransform totalContributionPointHolderTr;

        /// <summary>
        /// 獲得貢献度を表示するコントローラー
        /// </summary>
        private BattleCompetitionResultNumberController getContributionPointController;

        /// <summary>
        /// 合計貢献ポイントを表示するコントローラー
        /// </summary>
        private BattleCompetitionResultNumberController totalContributionPointController;

		/// <summary>
		/// Setup indexes this array directly with achievedCount, so it needs an element for every
		/// value that can be passed; any other index throws IndexOutOfRangeException.
		/// </summary>
		[Header("Prefabs")]
        /// <summary>
        /// ランク表示時のプレハブの配列
        /// </summary>
        [SerializeField]
        private RectTransform[] winOrLoseLevelPrefabArray;

        /// <summary>
        /// 獲得貢献度合計
        /// </summary>
        private int getContributionPoint = 0;

		/// <summary>
		/// 戦功評価
		/// </summary>
		private int battleEvaluationPoint = 0;

		/// <summary>
		/// 特別ボーナスポイント
		/// </summary>
		private int specialBonusPoint = 0;

		/// <summary>
		/// 総貢献ポイント 
		/// </summary>
		private int totalContributionPoint = 0;

        /// <summary>
        /// Start.
        /// </summary>
        void Start()
        {
            // 特別ボーナスポイントのテキストの色を緑色にする
            specialBonusPointLabel.color = Color.green;
            specialBonusPointText.color = Color.green;
            specialBonusPointUnitText.color = Color.green;
        }

        /// <summary>
        /// 値のセット
        /// </summary>
        /// <param name="resultModel">バトル結果モデル</param>
        public void Setup(BattleResultModel resultModel, int achievedCount)
        {
            // 勝敗のアイコンを出す
            var winOrLoseLevelPrefab = winOrLoseLevelPrefabArray[achievedCount];
			// Passing false for worldPositionStays keeps the prefab's local transform relative to
			// the holder, and the next line then moves the icon to the holder's origin.
			var winOrLoseLeverObject = Instantiate(winOrLoseLevelPrefab, resultImageHolderTr, false);
            winOrLoseLeverObject.localPosition = Vector3.zero;

            // Initialize hides every digit image and Show(0) then turns on only the first one, so
            // the counter reads 0 until Show on this class starts the roll.
            getContributionPointController = Instantiate(getContributionPointControllerPrefab, getContributionPointHolderTr, false);
            getContributionPointController.Initialize();
            getContributionPointController.Show(0);
            // Only stored here; the counter moves to this value when Show runs.
            this.getContributionPoint = resultModel.CompetitionGetContributionPoint;

            // Both text counters start at "0" so the final numbers are not visible before the
            // count-up begins.
            this.battleEvaluationText.text = "0";
            this.battleEvaluationPoint = resultModel.CompetitionBattleEvaluationPoint;

            this.specialBonusPointText.text = "0";
            this.specialBonusPoint = resultModel.CompetitionBonusContributionPoint;

            totalContributionPointController = Instantiate(totalContributionPointControllerPrefab, totalContributionPointHolderTr, false);
            totalContributionPointController.Initialize();
            totalContributionPointController.Show(0);
            this.totalContributionPoint = resultModel.CompetitionTotalContributionPoint;
        }

        /// <summary>
        /// 出現
        /// </summary>
        public void Show()
        {
			// スコア表示
			this.getContributionPointController.Roll(0, this.getContributionPoint, 1.5f);
			// All four counts use the same start of 0 and the same 1.5 duration, so they run side
			// by side.
			this.totalContributionPointController.Roll(0, this.totalContributionPoint, 1.5f);
            // Each emitted value is cast to int, which drops the fraction, e.g. 41.7 is shown as
            // "41".
            this.battleEvaluationText.NumberCountAsObservable(0f, this.battleEvaluationPoint, 1.5f).Subscribe(x =>
            {
                this.battleEvaluationText.text = string.Format("{0}", (int)x);
            },
            () =>
            {
                // On completion the stored integer is written directly, so the text ends on the
                // exact value whatever the last emitted number was.
                this.battleEvaluationText.text = battleEvaluationPoint.ToString();
            });

            this.specialBonusPointText.NumberCountAsObservable(0f, this.specialBonusPoint, 1.5f).Subscribe(x =>
            {
                this.specialBonusPointText.text = string.Format("{0}", (int)x);
            },
            () =>
            {
                // Same completion step as for the evaluation text, ending on the exact bonus
                // value.
                this.specialBonusPointText.text = specialBonusPoint.ToString();
            });
        }
    }
}
