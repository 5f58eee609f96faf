using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    /// <summary>
    /// Small cost display for one material: its icon, the required amount and the owned amount.
    /// </summary>
    public class MaterialBoardMini : MonoBehaviour
    {
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private Text requiredQuantityText;
        [SerializeField]
        private Text ownedQuantityText;

        /// <summary>
        /// The model's Quantity is the required amount; the owned amount is looked up by type and
        /// id and shown in the low colour when it does not cover the requirement.
        /// </summary>
        public void Setup(ItemModel requiredItemModel)
        {
            var ownedItemModel = SingletonClass<ItemManager>.Instance.GetItemModel(requiredItemModel.Type, requiredItemModel.Id);
            var owned = ownedItemModel != null ? ownedItemModel.Quantity : 0;

            iconImage.enabled = true;
            iconImage.sprite = requiredItemModel.Icon;
            requiredQuantityText.text = requiredItemModel.Quantity.ToString();
            ownedQuantityText.text = owned.ToString();
            ownedQuantityText.color = requiredItemModel.Quantity <= owned ? MenuConfig.DefaultColor : MenuConfig.LowColor;
        }

        /// <summary>
        /// Empty shows no icon and a dash for both amounts, for when nothing is selected.
        /// </summary>
        public void SetEmpty(bool isEmpty)
        {
            iconImage.enabled = !isEmpty;
            if (isEmpty)
            {
                requiredQuantityText.text = "-";
                ownedQuantityText.text = "-";
                ownedQuantityText.color = MenuConfig.DefaultColor;
            }
        }
    }
}
