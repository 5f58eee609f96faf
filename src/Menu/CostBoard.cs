/*
 * Fills a cost panel with an item's name, its icon, the quantity needed and the quantity held. The
 * held count is tinted with the low color when it falls short of the requirement.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class CostBoard : MonoBehaviour
    {
        [SerializeField]
        private Text consumeItemNameText;
        [SerializeField]
        private Image requiredItemIconImage;
        [SerializeField]
        private Text requiredItemQuantityText;
        [SerializeField]
        private Image ownedItemIconImage;
        [SerializeField]
        private Text ownedItemQuantityText;
        [SerializeField]
        private GameObject separator;

        /// <summary>
        /// The caller passes the held model and the needed count separately. The held count turns
        /// the low color only when it is below the requirement: for example, 5 needed with 3 held
        /// shows 3 in the low color, while 3 needed with 3 held stays white.
        /// </summary>
        public void Setup(ItemModel ownedItemModel, int requiredQuanity)
        {
            consumeItemNameText.text = string.Format("必要{0}", ownedItemModel.Name);

            requiredItemIconImage.sprite = ownedItemModel.Icon;
            requiredItemQuantityText.text = requiredQuanity.ToString();

            ownedItemIconImage.sprite = ownedItemModel.Icon;
            ownedItemQuantityText.text = ownedItemModel.Quantity.ToString();

            ownedItemQuantityText.color = requiredQuanity <= ownedItemModel.Quantity ? Color.white : MenuConfig.LowColor;
        }
        //セパレータ表示状態をセットする
        public void ShowSeparator(bool isShow)
        {
            separator.SetActive(isShow);
        }
        /// <summary>
        /// Here the model carries the required quantity, so the held amount is looked up from the
        /// item manager using the same type and id. Both icons reuse the required item's sprite.
        /// </summary>
        public void Setup(ItemModel requiredItemModel)
        {
            consumeItemNameText.text = string.Format("必要{0}", requiredItemModel.Name);

            requiredItemIconImage.sprite = requiredItemModel.Icon;
            requiredItemQuantityText.text = requiredItemModel.Quantity.ToString();

            ownedItemIconImage.sprite = requiredItemModel.Icon;
            var ownedItemModel = SingletonClass<ItemManager>.Instance.GetItemModel(requiredItemModel.Type, requiredItemModel.Id);
            ownedItemQuantityText.text = ownedItemModel.Quantity.ToString();

            ownedItemQuantityText.color = requiredItemModel.Quantity <= ownedItemModel.Quantity ? Color.white : MenuConfig.LowColor;
        }
    }
}
