/*
 * Shows a skill's level before and after the level-up, the workers it needs and the player's
 * current ResourceWorker quantity.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillLevelupConfirmView : MonoBehaviour
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button okButton;
        [SerializeField] private GameObject materialList;
        [SerializeField] private Text levelBefore;
        [SerializeField] private Text levelAfter;
        [SerializeField] private Text needWorker;
        [SerializeField] private Text worder;

        public Button CloseButton { get { return closeButton; } }
        public Button OkButton { get { return okButton; } }
        public GameObject MaterialList { get { return materialList; } }

        public void Init(EnhanceSkillLevelupModel model)
        {
            levelBefore.text = model.Level.ToString();
            levelAfter.text = model.AfterSkill.Level.ToString();
            needWorker.text = model.NeedWorker.ToString();
            // The held amount comes from ItemManager at Init time, not from the model, so it
            // reflects the inventory when the popup opens.
            var needNum = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.ResourceWorker).Quantity;
            worder.text = needNum.ToString();
        }
    }
}
