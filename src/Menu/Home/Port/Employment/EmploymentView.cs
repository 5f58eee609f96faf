/*
 * Displays the employment screen: the list-update countdown, a VIP bonus banner, the selected
 * crew's details and cost, and a no-crew message. It exposes its buttons for a presenter to
 * subscribe to. Beyond serialized references it keeps no state, and every call rewrites the UI
 * from its arguments.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;

namespace Marine.Menu.Home.Port.Employment
{
    public class EmploymentView : MonoBehaviour
    {
        [SerializeField]
        Canvas canvas = null;

        [SerializeField]
        Text listUpdateTimerText = null;

        [SerializeField]
        RectTransform vipGroupTr = null;

        [SerializeField]
        Text vipEffectText = null;

        [SerializeField]
        Button updateListButton = null;

        public Button UpdateListButton
        {
            get { return updateListButton; }
        }

        [SerializeField]
        CrewIconMini selectedCrewIconMini = null;

        [SerializeField]
        Text selectedCrewName = null;

        [SerializeField]
        Button selectedCrewLeftTabButton = null;
        [SerializeField]
        Button selectedCrewRightTabButton = null;

        public Button SelectedCrewLeftTabButton
        {
            get { return selectedCrewLeftTabButton; }
        }

        public Button SelectedCrewRightTabButton
        {
            get { return selectedCrewRightTabButton; }
        }

        [SerializeField]
        RectTransform selectedCrewLeftTab = null;
        [SerializeField]
        RectTransform selectedCrewRightTab = null;

        [SerializeField]
        Text selectedCrewCapabilityText = null;

        [SerializeField]
        GraphManager selectedCrewGraph = null;

        [SerializeField]
        RectTransform crewSkillHolderTr = null;

        [SerializeField]
        EmploymentCrewSkillController crewSkillPrefab;

        [SerializeField]
        MaterialBoardMini crewCostCurrency = null;

        [SerializeField]
        MaterialBoardMini crewCostRation = null;

        [SerializeField]
        Button buyCrewButton = null;

        public Button BuyCrewButton
        {
            get { return buyCrewButton; }
        }

        [SerializeField]
        Text noCrewText = null;

        /// <summary>
        /// The left and right tab highlights are toggled as a pair, so exactly one is visible after
        /// either call.
        /// </summary>
        public void ActivateSelectedCrewLeftTab()
        {
            selectedCrewLeftTab.gameObject.SetActive(true);
            selectedCrewRightTab.gameObject.SetActive(false);
        }

        public void ActivateSelectedCrewRightTab()
        {
            selectedCrewLeftTab.gameObject.SetActive(false);
            selectedCrewRightTab.gameObject.SetActive(true);
        }

        public void ShowSelectedCrewInfo(EmployableCrewModel model)
        {
            // Skill entries from the previous crew are destroyed first on both paths, so repeated
            // calls never stack skills and a null model leaves the holder empty.
            crewSkillHolderTr.gameObject.Children().Destroy();
            if (model != null)
            {
                selectedCrewIconMini.gameObject.SetActive(true);
                // The icon takes a CrewModel built from the employable model rather than the
                // employable model itself.
                selectedCrewIconMini.Init(new CrewModel(model));
                selectedCrewName.text = model.Name;
                selectedCrewCapabilityText.text = string.Format("{0}", model.Capability);
                selectedCrewGraph.gameObject.SetActive(true);
                selectedCrewGraph.SetData(model.Status, -1);
                // The graph is put on the Default layer of this view's canvas and set to green
                // each time it is shown.
                selectedCrewGraph.SetLayer(canvas, "Default");
                selectedCrewGraph.SetColor(GraphManager.ColorStyle.Green);
                foreach (var skillId in model.SkillIds)
                {
                    var skillModel = new SkillModel(skillId);
                    // One controller per skill id goes under the holder; false keeps the prefab's
                    // local layout rather than its world position.
                    var skillController = Instantiate(crewSkillPrefab, crewSkillHolderTr, false);
                    skillController.Setup(skillModel);
                }
                UpdateCost(model);
            }
            else
            {
                // With no crew, the cost boards are set empty directly, since UpdateCost reads
                // from a model.
                selectedCrewIconMini.gameObject.SetActive(false);
                selectedCrewName.text = string.Empty;
                selectedCrewCapabilityText.text = "-";
                selectedCrewGraph.gameObject.SetActive(false);
                crewCostCurrency.SetEmpty(true);
                crewCostRation.SetEmpty(true);
            }
        }

        public void ClearListUpdateRestTime()
        {
            listUpdateTimerText.text = string.Empty;
        }

        public void UpdateRestTime(System.TimeSpan restTime)
        {
            // Hours come from TotalHours cast to int, so they do not wrap at a day: 26 h 5 min 3 s
            // shows as 26:05:03, with minutes and seconds padded to two digits.
            listUpdateTimerText.text = string.Format("{0}:{1:00}:{2:00}", (int)restTime.TotalHours, restTime.Minutes, restTime.Seconds);
        }

        public void ShowNoCrewText(bool isEnabled)
        {
            noCrewText.enabled = isEnabled;
        }
        
        public void ShowVipInfo(bool isVipEffected, int crewRarity)
        {
            vipGroupTr.gameObject.SetActive(isVipEffected);
            // The text is written even when the group is hidden, with crewRarity placed after a
            // star.
            vipEffectText.text = $"★{crewRarity}排出率上昇";
        }

        public void UpdateCost(EmployableCrewModel model)
        {
            // The money cost is built as an important money item carrying model.Currency as its
            // amount, while the ration cost uses the model's Ration item directly.
            crewCostCurrency.Setup(ItemManager.CreateImportantItem(ImportantItem.CurrencyMoney, model.Currency));
            crewCostRation.Setup(model.Ration);
        }
    }
}
