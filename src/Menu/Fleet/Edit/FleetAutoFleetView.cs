/*
 * Holds the references of the automatic fleet screen and formats its values. SetCost shows the
 * fleet cost against its limit, SetFleetCapability shows capability with a signed difference, and
 * SetSkill shows the flagship skill. The presenter instantiates its icons and graphs under the
 * exposed transforms.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Edit
{
    /// <summary>
    /// 自動編成艦隊Viewのクラス
    /// </summary>
    public class FleetAutoFleetView : MonoBehaviour
    {
        [SerializeField]
        private RectTransform shipBase;

        [SerializeField]
        private RectTransform skillBase;

        [SerializeField]
        private RectTransform graphBase;

        [SerializeField]
        private Button okButton;

        [SerializeField]
        private Text cost;

        [SerializeField]
        private Text maxCost;

        [SerializeField]
        private Text capability;

        [SerializeField]
        private Text extra;

        /// <summary>フラグシップスキル名</summary>
        [SerializeField]
        private Text flagShipSkill;

        /// <summary>スキル効果説明</summary>
        [SerializeField]
        private Text skillDescription;

        public RectTransform ShipBase { get { return shipBase; } }
        public RectTransform SkillBase { get { return skillBase; } }
        public RectTransform GraphBase { get { return graphBase; } }
        public Button OkButton { get { return okButton; } }

        public void SetCost(int cost, int max)
        {
            this.cost.text = $"{cost}";
            this.maxCost.text = $"{max}";

            // Only a cost strictly above the limit turns LowColor; a cost of 100 against a limit
            // of 100 stays BrownColor.
            if (cost > max)
            {
                this.cost.color = MenuConfig.LowColor;
            }
            else
            {
                this.cost.color = MenuConfig.BrownColor;
            }
        }

        public void SetFleetCapability(int power, int diff)
        {
            capability.text = $"{power}";

            // A positive diff gets an explicit '+', and a negative one already carries its minus
            // sign: 400 shows '(+400)', -150 shows '(-150)', and 0 shows '(0)' in BrownColor.
            string plus = diff > 0 ? "+" : string.Empty;
            extra.text = $"({plus}{diff})";

            if (diff > 0)
            {
                extra.color = MenuConfig.HighColorOnPaper;
            }
            else if(diff==0)
            {
                extra.color = MenuConfig.BrownColor;
            }
            else
            {
                extra.color = MenuConfig.LowColor;
            }
        }

        public void SetSkill(SkillModel model)
        {
            flagShipSkill.text = model.Name;
            skillDescription.text = model.Description;
        }
    }
}
