namespace Marine.Menu.Stage.Area
{
    using Marine.Menu.Stage.Sea;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// ステージボタンに表示するView
    /// </summary>
    public class AreaStageButtonView : MonoBehaviour
    {
        /// <summary>
        /// ステージの名前
        /// </summary>
        [SerializeField]
        private Text stageName;

        /// <summary>
        /// クエスト制限ラベル
        /// </summary>
        [SerializeField]
        private Image label;

        /// <summary>
        /// 難易度
        /// </summary>
        [SerializeField]
        private Image difficulty;

        /// <summary>
        /// 決定時の枠
        /// </summary>
        [SerializeField]
        private OutlineUV focusImage;

        /// <summary>
        /// 難易度によって表示させるスプライト
        /// </summary>
        [SerializeField]
        private Sprite[] buttonSprite;

        /// <summary>
        /// ボス時のラベルスプライト
        /// </summary>
        [SerializeField]
        private Sprite bossLabelSprite;

        [SerializeField]
        private Color bossTextColor;

        /// <summary>
        /// 表示情報の設定
        /// </summary>
        /// <param name="areaNo">海域ID</param>
        /// <param name="stageNo">StageNo</param>
        /// <param name="stageName">エリアの名前</param>
        public void SetData(int areaNo, int stageNo, string stageName)
        {
            // This shows the area and stage Ids joined by a hyphen, for example 3-2 with the name
            // after them.
            this.stageName.text = string.Format("{0}-{1} {2}", areaNo, stageNo, stageName);
        }

        /// <summary>
        /// 表示情報の設定
        /// </summary>
        /// <param name="stageName">エリアの名前</param>
        public void SetData(string stageName)
        {
            this.stageName.text = stageName;
        }

        /// <summary>
        /// 取得難易度により、描写する難易度を変える
        /// </summary>
        /// <param name="type">難易度タイプ</param>
        public void SetButtonImage(AreaDifficulty type)
        {
            // The sprite index is the difficulty value minus 1, so the sprites must be ordered by
            // difficulty, and a difficulty of 0 or below would be out of range.
            this.difficulty.sprite = this.buttonSprite[(int)type - 1];
        }

        /// <summary>
        /// 選択状態の設定・解除
        /// </summary>
        /// <param name="isFocus">選択状態かどうか</param>
        public void SetFocus(bool isFocus)
        {
            this.focusImage.enabled = isFocus;
        }

        /// <summary>
        /// ボスの場合ボス用の表示にします
        /// </summary>
        public void SetBoss()
        {
            this.label.sprite = this.bossLabelSprite;
            // The label's image type is set to Simple whenever the boss label sprite is applied.
            this.label.type = Image.Type.Simple ;
            this.stageName.color = this.bossTextColor;
        }
    }
}
