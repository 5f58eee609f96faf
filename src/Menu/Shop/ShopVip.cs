/*
 * Keeps the shop's VIP badge in step with ShopModel through three subscriptions. They map the VIP
 * rank to a number sprite, the icon Id to a frame sprite, and the price of the next rank to either
 * a "next" or a "max" label. Each subscription is tied to this component with AddTo, so it ends
 * when the component is destroyed.
 */
namespace Marine.Menu.Shop
{
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using VELBEVEX.Text;

    /// <summary>
    /// ショップ画面のVIP表示
    /// </summary>
    public class ShopVip : MonoBehaviour
    {
        /// <summary>
        /// VIP_レベル
        /// </summary>
        [SerializeField]
        private Image vipNumber;

        /// <summary>
        /// VIP_枠
        /// </summary>
        [SerializeField]
        private Image vipFrame;

        /// <summary>
        /// Vipランク
        /// </summary>
        [SerializeField]
        private Text nextRank;

        /// <summary>
        /// Vipランク_次の
        /// </summary>
        [SerializeField]
        private Text nextLabel;

        /// <summary>
        /// Vipランク_最大
        /// </summary>
        [SerializeField]
        private Text maxLabel;

        /// <summary>
        /// VIPランクの数字画像
        /// </summary>
        [SerializeField]
        private NumberImageData numbers;

        /// <summary>
        /// VIP枠の画像
        /// </summary>
        [SerializeField]
        private VipFrameData frames;

        /// <summary>
        /// シーン毎の初期化情報
        /// </summary>
        public void OnInitialize()
        {
            // VIPNumber
            ShopModel.Instance.VipRank
                .Subscribe(rank => { this.vipNumber.sprite = this.numbers.GetSprite(rank); })
                .AddTo(this);

            // Frame
            ShopModel.Instance.IconId
                .Subscribe(id => { this.vipFrame.sprite = this.frames.GetSprite(id); })
                .AddTo(this);

            // 次のランクまで
            SingletonClass<ShopModel>.Instance.NextVipRankPrice
                .Subscribe(price =>
                {
                    // A positive price shows the next label and the formatted price. Zero or below
                    // shows the max label and empties the text; for example, a price of 0 shows
                    // only the max label.
                    this.nextLabel.gameObject.SetActive(price > 0);
                    this.maxLabel.gameObject.SetActive(price <= 0);
                    this.nextRank.text = price <= 0 ? string.Empty :
                        string.Format(TextManager.Get(Vip.Price), price);
                }).AddTo(this);
        }
    }
}
