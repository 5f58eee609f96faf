/*
 * Builds three skill lists for one ship under separate parents. Ship skills come first: the
 * flagship skill if it is not empty, then every SkillList entry. Next come one item per crew
 * member and one per part, skipping null entries; a list with none gets an empty placeholder. The
 * item and placeholder templates are scene objects and are hidden after cloning.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Marine.Menu.Popup
{
    public class DetailShipSkillPopupView : MonoBehaviour
    {
        [SerializeField]
        private TabManager tabManager = default;

        [SerializeField]
        private Button closeButton = default;

        public Button CloseButton
        {
            get { return this.closeButton; }
        }

        [SerializeField]
        private Transform shipSkillParent = default;

        [SerializeField]
        private Transform crewSkillParent = default;

        [SerializeField]
        private Transform partsSkillParent = default;

        [SerializeField]
        private DetailSkillButton detailButtonPrefab = default;

        [SerializeField]
        private ShipDetailCrewPartsSkillItem skillItemPrefab = default;

        [SerializeField]
        private GameObject emptyObjectPrefab = default;

        public void Init(ShipModel model)
        {
            // Opens on the first tab.
            tabManager.OnStart<MonoBehaviour>(0, null);
            if (!model.FlagshipSkill.IsEmpty)
            {
                var detailButton = Instantiate(detailButtonPrefab, shipSkillParent, false);
                detailButton.SetData(DetailSkillButton.Type.ShipSkillDetail, model.FlagshipSkill, true);
            }
            // Every SkillList entry gets a button, including empty ones, unlike the flagship
            // skill.
            for (int i = 0; i < model.SkillList.Length; i++)
            {
                var detailButton = Instantiate(detailButtonPrefab, shipSkillParent, false);
                detailButton.SetData(DetailSkillButton.Type.ShipSkillDetail, model.SkillList[i]);
            }

            // Stays true when the list is empty or every entry is null. Example: CrewList [null,
            // null] gives one placeholder.
            bool isEmpty = true;
            for (int i = 0; i < model.CrewList.Length; i++)
            {
                var crew = model.CrewList[i];
                if (crew == null)
                    continue;
                isEmpty = false;
                var crewObj = Instantiate(skillItemPrefab, crewSkillParent, false);
                crewObj.SetData(crew, crewSkillParent, skillItemPrefab.EmptyObject);
            }
            if (isEmpty)
            {
                var objEmpty = Instantiate(emptyObjectPrefab, crewSkillParent, false);
            }
            isEmpty = true;
            for (int i = 0; i < model.PartsList.Length; i++)
            {
                var parts = model.PartsList[i];
                if (parts == null)
                    continue;
                isEmpty = false;
                var partsObj = Instantiate(skillItemPrefab, partsSkillParent, false);
                partsObj.SetData(parts, partsSkillParent, skillItemPrefab.EmptyObject);
            }
            if (isEmpty)
            {
                var objEmpty = Instantiate(emptyObjectPrefab, partsSkillParent, false);
            }
            // The templates are hidden last, so the clones made above copy the active state the
            // templates had while they were being cloned.
            skillItemPrefab.SetDeactive();
            emptyObjectPrefab.SetActive(false);
        }
    }
}
