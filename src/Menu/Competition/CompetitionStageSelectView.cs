/*
 * Holds the stage select screen's inspector references and exposes each one as a read-only
 * property for the presenter: OK button, canvas, stage scroll view, sortie side panel,
 * contribution text, stamina view and the parent for the reward icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Competition {
    public class CompetitionStageSelectView : MonoBehaviour {
        [SerializeField]
        private CommonButton okButton = default;

        [SerializeField]
        private Canvas canvas = default;

        [SerializeField]
        private ScrollRect scrollView = default;

        [SerializeField]
        private Sally.SallyRightPresenter sallyRight = default;

        [SerializeField]
        private Text maxContribution = default;

        [SerializeField]
        private Sally.StageStaminaView staminaView = default;

        /// <summary>
        /// Parent under which the presenter instantiates the total contribution reward icon.
        /// </summary>
        [SerializeField]
        private RectTransform contributionRewardBase = default;

        public CommonButton OkButton => okButton;

        public Canvas Canvas => canvas;        

        public ScrollRect ScrollView => scrollView;

        public Sally.SallyRightPresenter SallyRight => sallyRight;

        public Text MaxContribution => maxContribution;

        public Sally.StageStaminaView StaminaView => staminaView;

        public RectTransform ContributionRewardBase => contributionRewardBase;
    }
}
