/*
 * Shows one skill row: the icon is created from the prefab under iconLayer on the first Init and
 * reused after that, then filled from the model along with the name and description texts.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Collection.CrewDetail
{
    public class CollectionCrewSkillIcon : MonoBehaviour
    {
        [SerializeField]
        private Transform   iconLayer = null;

        [SerializeField]
        private Text        skillName = null;

        [SerializeField]
        private Text        description = null;

        [SerializeField]
        private SkillIcon   iconPrefab = null;

        private SkillIcon   skillIcon;

        public void Init(SkillModel model, bool isFlagShip)
        {
            if (skillIcon == null)
            {
                skillIcon = Instantiate(iconPrefab, iconLayer, false);
            }

            skillIcon.Init(model, false);

            skillName.text = model.Name;
            description.text = model.Description;
        }
    }
}
