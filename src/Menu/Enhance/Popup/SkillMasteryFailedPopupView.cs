/*
 * Fills the failed skill mastery popup with the skill name and a prompt that names the retry item.
 * It shows the item's needed amount and icon beside the player's held amount and icon. The held
 * amount is coloured by whether it falls short. Init can run again to refresh all of this after
 * the stock changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillMasteryFailedPopupView : MonoBehaviour
    {
       [SerializeField] private Text text;
       [SerializeField] private Text skillName;
       [SerializeField] private Text itemName;
       [SerializeField] private Text itemNum;
       [SerializeField] private Image itemIcon;
       [SerializeField] private Text playerItemNum;
       [SerializeField] private Image playerItemIcon;

       [SerializeField] private Button closeButton;
       [SerializeField] private Button okButton;

        public Button CloseButton { get { return closeButton; } }
        public Button OkButton { get { return okButton; } }


        public void Init(LearnSkillResultModel model, string skillName)
        {
            this.skillName.text = skillName;

            var needRetryItem = model.NeedRetryItem;
            // The name, held quantity and held icon come from ItemManager's item for this type and
            // id. The needed quantity and its icon come from the model's item.
            var retryItem = SingletonClass<ItemManager>.Instance.GetItemModel(needRetryItem.Type, needRetryItem.Id);
            var retryItemName = retryItem.Name;

            text.text = String.Format("戦技習得に再挑戦すると確実に戦技を習得します\n{0}を消費して再修得しますか？", retryItemName);

            // Ingot cost labels the name as a required amount, and ticket cost shows the bare
            // name. Any other cost type leaves the label as it was.
            switch (model.CostType)
            {
                case RetryCostType.Ingot:
                    itemName.text = String.Format("必要{0}", retryItemName);
                    break;
                case RetryCostType.Ticket:
                    itemName.text = retryItemName;
                    break;
            }

            // The needed amount and held amount are written side by side, so the player can
            // compare them before the colour check below.
            itemNum.text = needRetryItem.Quantity.ToString ();
            itemIcon.sprite = needRetryItem.Icon;
            playerItemNum.text = retryItem.Quantity.ToString ();
            playerItemIcon.sprite = retryItem.Icon;

            // 不足している場合は赤で表示
            if (model.IsShortRetryItem) {
                playerItemNum.color = MenuConfig.LowColor;
            } else {
                playerItemNum.color = MenuConfig.DefaultColor;
            }
        }

    }
}
