/*
 * Fills one row of the report popup with a header text, a result-type sprite with an optional
 * success effect, and one reward icon per reward. Both Setup overloads clone iconPrefab under
 * rewardItemGroupTr for every entry in model.RewardList and then deactivate the template object.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu
{
    using Consecutive = Marine.Menu.Sally.Consecutive;
    using Port = Marine.Menu.Home.Port;
    public class CommonReportItemGroup : MonoBehaviour
    {
        [SerializeField] private Image resultTypeImage = null;
        [SerializeField] private RectTransform rewardItemGroupTr = null;
        [SerializeField] private RewardIconSmall iconPrefab = null;
        [SerializeField] private Sprite[] resultTypeSpriteArray = null;
        [SerializeField] private Text text = null;
        [SerializeField] private GameObject effect = null;

        public void Setup(int index, Port.Expedition.Reward.ExpeditionResultModel model)
        {
            // Result types map to sprites offset by one, so a ResultType value of 2 uses
            // resultTypeSpriteArray[1]. The array must hold an entry for every value from 1
            // upward.
            this.resultTypeImage.sprite = this.resultTypeSpriteArray[(int)model.ResultType - 1];
            this.effect.SetActive(model.ResultType == Port.Expedition.Reward.ExpeditionResultType.Success);

            // A negative index marks the lone-result layout (CommonReportPopup passes -1) and
            // shows a label instead of a count. Otherwise index 0 is shown as 1.
            if (index < 0)
            {
                this.text.text = TextManager.Get(Town.ExpeditionReportGetItem);
            }
            else
            {
                this.text.text = string.Format(TextManager.Get(Town.ExpeditionReportCount), index + 1);
            }

            foreach (var reward in model.RewardList)
            {
                var icon = Instantiate(this.iconPrefab, this.rewardItemGroupTr, false);
                icon.SetData(reward);
            }
            this.iconPrefab.gameObject.SetActive(false);
        }

        public void Setup(int index, Consecutive.ConsecutiveResultModel model)
        {
            // Consecutive results have no result type, so the image and the success effect are
            // hidden and the row is always numbered.
            this.resultTypeImage.gameObject.SetActive(false);
            this.effect.SetActive(false);

            this.text.text = string.Format(TextManager.Get(Town.ExpeditionReportCount), index + 1);

            foreach (var reward in model.RewardList)
            {
                var icon = Instantiate(this.iconPrefab, this.rewardItemGroupTr, false);
                icon.SetData(reward);
            }
            this.iconPrefab.gameObject.SetActive(false);
        }
    }
}
