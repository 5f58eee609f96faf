/*
 * Holds the texts, buttons and containers of the right-hand detail panel and fills them. It shows
 * cost against a limit, fleet capability with a signed difference, and the name, owner and
 * capability of a ship, crew member or part. Each Set...View method passes its model to the skill
 * presenter even when it is null, and clears its own texts in that case.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Marine.Menu.Fleet.Select
{
    public class FleetRightView : MonoBehaviour
    {
        [SerializeField]
        Button skillButton;
        [SerializeField]
        Button graphButton;
        [SerializeField]
        RectTransform miniIconBase;
        [SerializeField]
        RectTransform graphBase;
        [SerializeField]
        GameObject[] contents;
        [SerializeField]
        BasicSkillsPresenter skill;
        [SerializeField]
        Text graphCapability;
        [SerializeField]
        Text Name;
        [SerializeField]
        Text parentName;
        [SerializeField]
        Text slotName;
        [SerializeField]
        Text capability;
        [SerializeField]
        Text extra;
        [SerializeField]
        Text cost;
        [SerializeField]
        Text maxCost;

        [SerializeField]
        GameObject beforeGraphTitle;

        /// <summary>
        /// Exposed so the presenter base can subscribe to clicks and parent the mini icon and the
        /// graphs.
        /// </summary>
        public Button SkillButton { get { return skillButton; } }

        public Button GraphButton { get { return graphButton; } }

        public RectTransform MiniIconBase { get { return miniIconBase; } }

        public RectTransform GraphBase { get { return graphBase; } }

        public void ShowBeforeGraphTitle(bool isShow)
        {
            beforeGraphTitle.SetActive(isShow);
        }

        /// <summary>
        /// Cost turns LowColor only when it is strictly above the limit. For example, 30 of 30
        /// stays DefaultColor, while 31 of 30 turns LowColor.
        /// </summary>
        public void SetCost(int cost, int max)
        {
            this.cost.text = string.Format("{0}", cost);
            this.maxCost.text = string.Format("{0}", max);

            if (cost > max)
            {
                this.cost.color = MenuConfig.LowColor;
            }
            else
            {
                this.cost.color = MenuConfig.DefaultColor;
            }
        }

        /// <summary>
        /// The plus sign is added only for positive values, since a negative number prints its own
        /// minus. So diff 5 shows (+5) in HighColor, 0 shows (0) in DefaultColor, and -3 shows (-3)
        /// in LowColorOnPaper.
        /// </summary>
        public void SetFleetCapability(int power, int diff = 0)
        {
            this.capability.text = string.Format("{0}", power);
            var diffString = diff > 0 ? "+" : string.Empty;
            this.extra.text = string.Format("({0}{1})", diffString, diff);

            if (diff > 0)
            {
                this.extra.color = MenuConfig.HighColor;
            }
            else if (diff == 0)
            {
                this.extra.color = MenuConfig.DefaultColor;
            }
            else
            {
                this.extra.color = MenuConfig.LowColorOnPaper;
            }
        }

        /// <summary>
        /// Only the ship view fills slotName, using the fleet number; the crew and parts views
        /// always clear it.
        /// </summary>
        public void SetSelectedShipView(ShipModel model)
        {
            skill.SetData(model);
            if (model == null)
            {
                Name.text = string.Empty;
                parentName.text = string.Empty;
                slotName.text = string.Empty;
                graphCapability.text = string.Empty;
            }
            else
            {
                Name.text = model.Name;
                parentName.text = model.GetBelongFleetName();
                slotName.text = model.GetBelongFleetNumber();
                graphCapability.text = string.Format("{0}", model.TotalCapability);
            }
        }

        /// <summary>
        /// Crew and parts share one layout: the name, the ship they are assigned to, and their
        /// Capability value.
        /// </summary>
        public void SetSelectedCrewView(CrewModel model)
        {
            skill.SetData(model);
            slotName.text = string.Empty;
            if (model == null)
            {
                Name.text = string.Empty;
                parentName.text = string.Empty;
                graphCapability.text = string.Empty;
            }
            else
            {
                Name.text = model.Name;
                parentName.text = model.GetAssignShipName();
                graphCapability.text = string.Format("{0}", model.Capability);
            }
        }
        public void SetSelectedPartsView(PartsModel model)
        {
            skill.SetData(model);
            slotName.text = string.Empty;
            if (model == null)
            {
                Name.text = string.Empty;
                parentName.text = string.Empty;
                graphCapability.text = string.Empty;
            }
            else
            {
                Name.text = model.Name;
                parentName.text = model.GetAssignShipName();
                graphCapability.text = string.Format("{0}", model.Capability);
            }
        }

        /// <summary>
        /// Needs at least two entries in contents. True shows the first and hides the second, and
        /// false does the reverse.
        /// </summary>
        public void ShowLeftTabView(bool showLeft)
        {
            contents[0].SetActive(showLeft);
            contents[1].SetActive(!showLeft);
        }

    }
}
