namespace Marine.Battle.Result
{
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;

    /// <summary>
    /// 演習報酬のコントローラ
    /// </summary>
    public class BattlePvpResultController : MonoBehaviour
    {
        /// <summary>
        /// Parent for the win or lose image that Setup creates.
        /// </summary>
        [SerializeField]
        private RectTransform resultImageHolderTr;

        /// <summary>
        /// 勝利時・敗北時に表示するプレハブ
        /// </summary>
        [SerializeField]
        private RectTransform winPrefab;

        [SerializeField]
        private RectTransform losePrefab;

        /// <summary>
        /// 獲得ランキングポイントを表示
        /// </summary>
        [SerializeField]
        private BattlePvpResultNumberController getRankingPointControllerPrefab;

        [SerializeField]
        private RectTransform getRankingPointHolderTr;

        /// <summary>
        /// ボーナスランキングポイントを表示
        /// </summary>
        [SerializeField]
        private Text bonusRankingPointText;

        /// <summary>
        /// 連勝数を表示
        /// </summary>
        [SerializeField]
        private Text consecutiveWinCountText;

        private BattlePvpResultNumberController getRankingPointController;

        private int getRankingPoint = 0;
        private int bonusRankingPoint = 0;

        /// <summary>
        /// 値のセット. The points show as 0 until Show counts them up; the opponent's id is not
        /// shown on this panel.
        /// </summary>
        public void Setup(BattleResultModel resultModel, int enemyId, bool isWon)
        {
            var resultImage = Instantiate(isWon ? winPrefab : losePrefab, resultImageHolderTr, false);
            resultImage.localPosition = Vector3.zero;

            getRankingPointController = Instantiate(getRankingPointControllerPrefab, getRankingPointHolderTr, false);
            getRankingPointController.Show(0);
            getRankingPoint = resultModel.PvpGetRankingPoint;

            bonusRankingPoint = resultModel.PvpBonusRankingPoint;
            bonusRankingPointText.text = "0";

            consecutiveWinCountText.text = resultModel.PvpConsecutiveWinCount.ToString();
        }

        /// <summary>
        /// 出現
        /// </summary>
        public void Show()
        {
            getRankingPointController.Show(getRankingPoint);

            bonusRankingPointText.NumberCountAsObservable(0f, bonusRankingPoint, 1.5f).Subscribe(x =>
            {
                bonusRankingPointText.text = string.Format("{0}", (int)x);
            },
            () =>
            {
                // The exact value is written at the end so truncation never leaves it one short.
                bonusRankingPointText.text = bonusRankingPoint.ToString();
            });
        }
    }
}
