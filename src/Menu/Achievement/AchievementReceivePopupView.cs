/*
 * Fills the reward popup in one of two layouts. One is a single panel naming the mission and
 * showing its reward icon, name and quantity; the other is a two-column list of reward type names
 * and quantities for a bulk claim. Each SetData shows its own panel and hides the other, so one
 * view serves both cases.
 */
namespace Marine.Menu.Achievement
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class AchievementReceivePopupView : MonoBehaviour
    {
        [SerializeField]
        private Text popupName = null;
        [SerializeField]
        private GameObject simpleContentParent = null;
        [SerializeField]
        private Text contentName = null;
        [SerializeField]
        private PresentIcon rewardIcon = null;
        [SerializeField]
        private Text rewardName = null;
        [SerializeField]
        private GameObject multipleContentsParent = null;
        [SerializeField]
        private Text summaryText = null;
        [SerializeField]
        private Text detailText = null;
        [SerializeField]
        private Button closeButton = null;

        public Button CloseButton
        {
            get { return this.closeButton; }
        }

        public void SetData(MissionModel mission, ItemModel reward)
        {
            this.multipleContentsParent.SetActive(false);
            this.simpleContentParent.SetActive(true);

            this.contentName.text = $"{mission.Name}　報酬";
            this.rewardIcon.Init(reward, false);
            this.rewardName.text = $"{reward.Name} {reward.Quantity} {"個"}"; 
        }

        public void SetData(List<ItemModel> rewards)
        {
            this.multipleContentsParent.SetActive(true);
            this.simpleContentParent.SetActive(false);

            string summary = string.Empty;
            string detail = string.Empty;
            // Builds two parallel strings line by line so that each type label lines up with its
            // quantity. A newline goes before every entry except the first, which the non-empty
            // summary detects because every entry appends at least the full-width colon. Example:
            // rewards of quantity 3 and 5 give a two-line summary and a detail of 3 then 5; an
            // empty list leaves both texts empty.
            foreach (ItemModel model in rewards)
            {
                if (!string.IsNullOrEmpty(summary))
                {
                    summary += '\n';
                    detail += '\n';
                }
                summary += model.GetTypeName() + "：";
                detail += model.Quantity;
            }
            this.summaryText.text = summary;
            this.detailText.text = detail;
        }
    }
}
