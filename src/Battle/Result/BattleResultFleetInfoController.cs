namespace Marine.Battle.Result
{
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;

    /// <summary>
    /// 艦隊情報(名前・階級・レベル・難易度・艦隊HP)の表示
    /// </summary>
    public class BattleResultFleetInfoController : MonoBehaviour
    {
        [SerializeField]
        private Text nameText;

        [SerializeField]
        private Text gradeText;

        [SerializeField]
        private Image gradeIcon;

        [SerializeField]
        private Text levelText;

        /// <summary>
        /// One star per difficulty level; the player side passes 0 and shows none.
        /// </summary>
        [SerializeField]
        private GameObject[] difficultyStars;

        [SerializeField]
        private Image hpGauge;

        [SerializeField]
        private Text hpText;

        [SerializeField]
        private float hpGaugeDuration = 0.5f;

        private int maxHp;
        private int currentHp;

        /// <summary>
        /// The HP shows full until UpdateHP.
        /// </summary>
        public void Setup(string fleetName, int grade, int level, int maxHp, int currentHp, int difficulty)
        {
            this.maxHp = maxHp;
            this.currentHp = currentHp;

            nameText.text = fleetName;
            var gradeResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetGrade(grade);
            gradeText.text = gradeResource.Name;
            gradeIcon.sprite = gradeResource.Icon;
            levelText.text = string.Format("Lv.{0}", level);
            for (int i = 0; i < difficultyStars.Length; i++)
            {
                difficultyStars[i].SetActive(i < difficulty);
            }

            hpGauge.fillAmount = 1f;
            hpText.text = string.Format("{0}/{1}", maxHp, maxHp);
        }

        /// <summary>
        /// 艦隊HPを戦闘後の値まで減らす
        /// </summary>
        public void UpdateHP()
        {
            // A fleet with no HP at all counts as empty rather than dividing by zero.
            var ratio = (0 < maxHp) ? (float)currentHp / maxHp : 0f;
            hpGauge.DOFillAmount(ratio, hpGaugeDuration);
            hpText.text = string.Format("{0}/{1}", currentHp, maxHp);
        }
    }
}
