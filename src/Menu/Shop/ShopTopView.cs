namespace Marine.Menu.Shop
{
    using VELBEVEX.Text;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// ショップ画面のView
    /// </summary>
    public class ShopTopView : MonoBehaviour
    {
        /// <summary>
        /// リストのネストスクロール
        /// </summary>
        [SerializeField]
        private ScrollRect itemScroll;

        /// <summary>
        /// Noneテキスト
        /// </summary>
        [SerializeField]
        private Text noneText;

        /// <summary>
        /// 特定商取引法ボタン
        /// </summary>
        [SerializeField]
        private Button lawButton;

        /// <summary>
        /// 特定商取引法ボタン
        /// </summary>
        /// <value>ボタン</value>
        public Button LawButton
        {
            get { return this.lawButton; }
        }

        /// <summary>
        /// リストのネストスクロール
        /// </summary>
        /// <value>スクロールバー</value>
        public ScrollRect ItemScroll
        {
            get { return this.itemScroll; }
        }

        /// <summary>
        /// Noneテキストの表示
        /// </summary>
        /// <param name="isShow">可視状態</param>
        public void SetNoneText(bool isShow)
        {
            // The label is switched on or off before its text is set, so the same fixed message is
            // used whether it is shown or hidden.
            this.noneText.gameObject.SetActive(isShow);
            this.noneText.text = "ショップがありません";
        }
    }
}
