/*
 * Fills a popup with one DetailSkillButton per skill model, typed as crew or parts detail by
 * isCrew, and sets the title.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
    public class DetailSkillListPopupView : MonoBehaviour
    {
        [SerializeField]
        private DetailSkillButton skillButtonPrefab = default;

        [SerializeField]
        private Button closeButton = default;

        public Button CloseButton
        {
            get { return this.closeButton; }
        }

        [SerializeField]
        private RectTransform buttonParent = default;

        [SerializeField]
        private Text title = default;

        [SerializeField]
        private GameObject noneText = default;

        public void Init(SkillModel[] skillModels, string title, bool isCrew)
        {
            this.title.text = title;
            var type = isCrew ? DetailSkillButton.Type.CrewSkillDetail : DetailSkillButton.Type.PartsSkillDetail;
            for (int i = 0; i < skillModels.Length; i++)
            {
                var skillButton = Instantiate<DetailSkillButton>(skillButtonPrefab, buttonParent, false);
                skillButton.SetData(type, skillModels[i]);
            }
            // The "none" text shows only for an empty array. Each call adds buttons without
            // removing earlier ones.
            noneText.SetActive(skillModels.Length == 0);
        }
    }
}
