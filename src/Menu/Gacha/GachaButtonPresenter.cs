/*
 * Configures one gacha button from a GachaPackageModel: the label from the gacha name, the cost
 * icon with its quantity, and a badge chosen by BadgeType. The widgets themselves live in
 * GachaButtonView; this class only decides what they show. SetRecommend is called separately to
 * swap between two background sprites.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Gacha
{
    public class GachaButtonPresenter : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] buttonSprites;
        [SerializeField]
        private Sprite badgeSpritePayOnly;
        [SerializeField]
        private GachaButtonView view;

        public Button Button
        {
            get { return this.view.Button; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(GachaPackageModel model, Sprite icon)
        {
            this.view.ButtonLabel.text = model.GetGachaName();
            this.SetBadge(model);
            this.SetItem(icon, model.CostQuantity, model.CostType);
        }

        /// <summary>
        /// おすすめ表示の切り替え
        /// </summary>
        public void SetRecommend(bool isRecommend)
        {
            // Index 1 is the recommended sprite and index 0 the normal one, so buttonSprites must
            // hold at least two entries.
            this.view.ButtonImage.sprite = isRecommend ? this.buttonSprites[1] : this.buttonSprites[0];
        }

        /// <summary>
        /// 消費アイテムの表示
        /// </summary>
        private void SetItem(Sprite icon, int needNum, GachaCostType type)
        {
            // Only the icon and the quantity are shown; for example, a CostQuantity of 10 displays
            // "10".
            this.view.ItemIcon.sprite = icon;
            this.view.ItemNum.text = needNum.ToString();
        }

        /// <summary>
        /// バッジの表示
        /// </summary>
        private void SetBadge(GachaPackageModel model)
        {
            // Each badge type maps to its own text entry. The constant-rare and rest-count types
            // use the star variant, ChargeOnly and Bonus use the plain text variant, and None or
            // any other value hides the badge.
            switch (model.BadgeType)
            {
                case GachaBadgeType.ChargeOnly:
                    this.view.SetBadgeText(TextManager.Get(VELBEVEX.Text.Gacha.ButtonBadge1));
                    break;

                case GachaBadgeType.Bonus:
                    this.view.SetBadgeText(TextManager.Get(VELBEVEX.Text.Gacha.ButtonBadge2));
                    break;

                case GachaBadgeType.ConstantRare4:
                    this.view.SetBadgeConstantRare(TextManager.Get(VELBEVEX.Text.Gacha.ButtonBadge3));
                    break;

                case GachaBadgeType.ConstantRare5:
                    this.view.SetBadgeConstantRare(TextManager.Get(VELBEVEX.Text.Gacha.ButtonBadge4));
                    break;

                case GachaBadgeType.ConstantRare6:
                    this.view.SetBadgeConstantRare(TextManager.Get(VELBEVEX.Text.Gacha.ButtonBadge5));
                    break;

                case GachaBadgeType.RestCount:
                    // The badge text is a template filled with LimitCount; for example, a limit of
                    // 3 is inserted into the ButtonBadge6 text.
                    this.view.SetBadgeConstantRare(string.Format(TextManager.Get(VELBEVEX.Text.Gacha.ButtonBadge6), model.LimitCount));
                    break;

                case GachaBadgeType.None:
                default:
                    this.view.SetBadgeEmpty();
                    break;
            }
        }
    }
}
