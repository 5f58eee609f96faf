/*
 * Fills the skill mastery confirmation with the skill name and the success rate. It also shows the
 * needed skill book against the player's stock, and the screw cost against the held screws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillMasteryConfirmView : MonoBehaviour
    {
        [SerializeField] private Button okButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private Text skillName;
        [SerializeField] private Text successRatio;
        [SerializeField] private Image materialIcon;
        [SerializeField] private Text materialNum;
        [SerializeField] private Text needScrew;
        [SerializeField] private Text playerScrew;

        public Button OkButton { get { return okButton; } }
        public Button CloseButton { get { return closeButton; } }

        public void Init(LearnSkillModel model)
        {
            skillName.text = model.Skill.Name;
            // SuccessRate is inserted as is into rich text that enlarges and colours the number
            // before the percent sign.
            successRatio.text = string.Format("習得確率：<size=32><color=#f34103>{0}</color></size>%",
                                              model.SuccessRate);

            var material = model.NeedSkillBook;
            // The icon comes from the model's item, while the held count comes from the player's
            // item with the same type and id.
            var materialPlayer = SingletonClass<ItemManager>.Instance.GetItemModel(material.Type, material.Id);
            var materialNum = materialPlayer.Quantity;
            materialIcon.sprite = material.Icon;
            // Shows the held count over a fixed 1; for example, 3 books display as "3/1".
            this.materialNum.text = string.Format("{0}/1", materialNum);
            needScrew.text = model.NeedScrew.ToString();
            playerScrew.text = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.ResourceScrew).Quantity.ToString();
        }


    }
}
