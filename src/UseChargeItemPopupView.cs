/*
 * Holds the labels, icons and buttons of the charge-item confirmation popup and fills them either
 * all at once from an item or piece by piece. The same sprite is used for both the stock and the
 * cost icon.
 */
using UnityEngine.UI;
using UnityEngine;
namespace Marine
{
    public class UseChargeItemPopupView : MonoBehaviour
    {
        [SerializeField] private Text title;
        [SerializeField] private Text contentsMessage;
        [SerializeField] private Text costLabel;
        [SerializeField] private Image stockIcon;
        [SerializeField] private Image costIcon;
        [SerializeField] private Text stock;
        [SerializeField] private Text cost;

        public Text Stock
        {
            get
            {
                return stock;
            }
        }

        public Text Cost
        {
            get
            {
                return cost;
            }
        }

        [SerializeField]
        private Button noButton;
        public Button NoButton
        {
            get
            {
                return noButton;
            }

        }

        [SerializeField]
        private Button yesButton;
        public Button YesButton
        {
            get
            {
                return yesButton;
            }
        }


        /// <summary>
        /// Stock shows the owned quantity and cost shows the required amount, e.g. holding 3 while
        /// needing 5 shows "3" and "5". The cost label prefixes the item name with the fixed "必要"
        /// text.
        /// </summary>
        public void ShowInfo(string title,string message ,ItemModel item, int requiredQuantity)
        {
            this.title.text = title;
            this.contentsMessage.text = message;
            this.costLabel.text = string.Format("必要{0}",item.Name);
            this.stockIcon.sprite = item.Icon;
            this.costIcon.sprite = item.Icon;
            this.stock.text = string.Format("{0}",item.Quantity);
            this.cost.text = string.Format("{0}",requiredQuantity);
        }

        public void SetTitle(string title)
        {
            this.title.text = title;
        }

        public void SetMessage(string message)
        {
            contentsMessage.text = message;
        }

        /// <summary>
        /// Builds a two-line message: the item name and purpose go into the first line, and a fixed
        /// confirmation question follows the line break.
        /// </summary>
        public void SetMessage(string itemName ,string usePurpose)
        {
            contentsMessage.text = string.Format("{0}を消費して{1}\n本当によろしいですか?",itemName, usePurpose);
        }
        /// <summary>
        /// Uses a different fixed prefix ("必要な") from ShowInfo's "必要", so the label text depends on
        /// which path filled it.
        /// </summary>
        public void SetCostLabel(string itemName)
        {
            costLabel.text = string.Format("必要な{0}", itemName);
        }
        public void SetIcon(Sprite iconImage)
        {
            stockIcon.sprite = iconImage;
            costIcon.sprite = iconImage;
        }
    }
}
