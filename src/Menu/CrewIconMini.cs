/*
 * Fills a small crew icon either from a CrewModel or from an ItemModel's Ex data, setting
 * portrait, position icon, rarity number and rarity background. A null CrewModel shows only the
 * empty placeholder and leaves the previous sprites and text in place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class CrewIconMini : MonoBehaviour
    {
        [SerializeField]
        private Image icon;

        [SerializeField]
        private Image typeIcon;

        [SerializeField]
        private Text rarity;

        [SerializeField]
        private Image background;

        [SerializeField]
        private GameObject iconLayer;

        [SerializeField]
        private Image emptyIcon = null;

        public void Init(CrewModel model)
        {
            SetEmpty(model == null);

            if (model != null)
            {
                // The portrait loads asynchronously; a null sprite disables the Image rather than
                // drawing a blank.
                model.LoadIconSmall(gameObject, (sp) =>
                {
                    IconUtility.FadeInIcon(icon);
                    icon.sprite = sp;
                    icon.enabled = sp != null;
                });

                typeIcon.sprite = model.PositionIcon;
                rarity.text = model.Rarity.ToString();
                background.sprite = model.RarityResource.IconSmallBg;
            }         
        }

        public void Init(ItemModel item)
        {
            var ex = item.Ex;

            item.LoadIcon(gameObject, (sp) => icon.sprite = sp);

            // The item path looks up the position icon and rarity background in the shared crew
            // assets by id instead of reading them from a CrewModel.
            typeIcon.sprite = GameManager.Instance.BasicAssets.Crew.GetPosition(ex.PositionId).Icon;
            SetEmpty(false);
            rarity.text = ex.Rarity.ToString();
            background.sprite = GameManager.Instance.BasicAssets.Crew.GetRarity(ex.Rarity).IconSmallBg;
        }

        public void SetEmpty(bool isEmpty)
        {
            bool emFlag = true;
            // Same as SetActive(isEmpty): the placeholder and the icon layer are always shown
            // opposite each other.
            emptyIcon.gameObject.SetActive(isEmpty == emFlag);
            iconLayer.SetActive(!isEmpty);
        }
    }
}
