/*
 * Draws one mission row: its name, a progress bar, and the reward, shown as text for ships, crew
 * and parts or as an icon with a quantity otherwise. It also shows receiveImage once the mission
 * is complete and a remaining-time label for unfinished missions that have a deadline. The time
 * label is redrawn each time the mission's RemainTimer emits, through one subscription that the
 * row keeps and replaces on every SetData.
 */
namespace Marine.Menu.Achievement
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;


    public class MissionContentsView : MonoBehaviour
    {
        [SerializeField]
        private Button button = null;
        [SerializeField]
        private Text missionName = null;
        [SerializeField]
        private ScaleBar progressGauge = null;
        [SerializeField]
        private Image rewardIconImage = null;
        [SerializeField]
        private Text rewardIconName = null;
        [SerializeField]
        private Text rewardName = null;
        [SerializeField]
        private GameObject receiveImage = null;
        [SerializeField]
        private Text limitTime = null;
        [SerializeField]
        private OutlineUV selectOutline = null;

        private IDisposable timeDispose = null;
        
        public Button Button
        {
            get { return this.button; }
        }
        public OutlineUV SelectOutline
        {
            get { return this.selectOutline; }
        }

        public void SetData(MissionModel model)
        {
            this.missionName.text = model.Name;

            // The ratio is clamped to the range 0..1 so the bar never overflows or inverts.
            // Example: 7 of 5 gives 1.4, which is drawn as 1, and 2 of 8 gives 0.25.
            float ratio = (float)model.CurrentProgress / (float)model.MaxProgress;
            if(ratio > 1f)
            {
                ratio = 1f;
            }
            if(ratio < 0f)
            {
                ratio = 0f;
            }
            this.progressGauge.SetScaleWidth(ratio);

            ItemModel reward = model.Reward;
            // All three reward widgets are hidden first so that a reused row does not keep widgets
            // from a previous reward type; the switch then turns on only the ones it needs.
            this.rewardIconImage.gameObject.SetActive(false);
            this.rewardIconName.gameObject.SetActive(false);
            this.rewardName.gameObject.SetActive(false);

            switch ((ItemType)reward.Type)
            {
                // Ships and parts prefix the reward name with their category name, and crew with
                // their position name. These names are looked up in GameManager's BasicAssets
                // using reward.Ex.
                case ItemType.Ship:
                    this.rewardName.gameObject.SetActive(true);
                    this.rewardName.text = $"{GameManager.Instance.BasicAssets.Ship.GetCategory(reward.Ex.Category).Name} {reward.Name}";
                    break;
                case ItemType.Crew:
                    this.rewardName.gameObject.SetActive(true);
                    this.rewardName.text = $"{GameManager.Instance.BasicAssets.Crew.GetPosition(reward.Ex.PositionId).Name} {reward.Name}";
                    break;
                case ItemType.Parts:
                    this.rewardName.gameObject.SetActive(true);
                    this.rewardName.text = $"{GameManager.Instance.BasicAssets.Parts.GetCategory(reward.Ex.Category).Name} {reward.Name}";
                    break;
                default:
                    this.rewardIconImage.gameObject.SetActive(true);
                    this.rewardIconName.gameObject.SetActive(true);
                    this.rewardIconImage.sprite = reward.Icon;
                    this.rewardIconName.text = $"×{reward.Quantity}";
                    break;
            }

            this.receiveImage.SetActive(model.CurrentProgress >= model.MaxProgress);
            
            // The label is shown only while the mission is unfinished and has a deadline, since
            // EndTime 0 means no deadline. The subscription below is still made when the label is
            // hidden and keeps writing into it.
            this.limitTime.gameObject.SetActive(model.CurrentProgress < model.MaxProgress && model.EndTime != 0);
            this.SetRemainTime(model);
        }

        private void SetRemainTime(MissionModel model)
        {
            // Disposing the old subscription stops the previous mission's timer from overwriting
            // this row's label after the row is reused.
            if (this.timeDispose != null)
            {
                this.timeDispose.Dispose();
                this.timeDispose = null;
            }

            this.timeDispose = model.RemainTimer
                .Subscribe(_ =>
                {
                    // Unity's overloaded null check also treats a destroyed Text as null, so
                    // nothing is written once the label is gone. The emitted TimeSpan is not used;
                    // the string is recomputed from EndTime each time.
                    if (this.limitTime != null)
                    {
                        this.limitTime.text = SingletonClass<TimeManager>.Instance.GetTimeToTargetTimeString(model.EndTime, TimeStringType.Days, TimeStringType.Minutes, VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Achievement.RemainTimeLabel));
                    }
                });
        }
    }
}
