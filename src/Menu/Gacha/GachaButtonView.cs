/*
 * Holds the serialized parts of a gacha button and exposes them to the presenter. The badge is one
 * area with a text and a star image. SetBadgeText shows the area without the star,
 * SetBadgeConstantRare shows it with the star, and SetBadgeEmpty hides the whole area while
 * leaving the text and star as they were.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Gacha
{
    public class GachaButtonView : MonoBehaviour
    {
        /// <summary>
        /// Serializable, so its three fields are assigned in the inspector as one grouped field.
        /// </summary>
        [System.Serializable]
        public struct Badge
        {
            public GameObject area;
            public Text text;
            public Image star;
        }

        [SerializeField]
        private Button button;
        [SerializeField]
        private Text buttonLabel;
        [SerializeField]
        private Image buttonImage;
        [SerializeField]
        private Image itemIcon;
        [SerializeField]
        private Text itemNum;
        [SerializeField] 
        private Badge badge;

        public Button Button
        {
            get { return button; }
        }

        public Text ButtonLabel
        {
            get { return buttonLabel; }
        }

        public Image ButtonImage
        {
            get { return buttonImage; }
        }

        public Image ItemIcon
        {
            get { return itemIcon; }
        }

        public Text ItemNum
        {
            get { return itemNum; }
        }

        public void SetBadgeEmpty()
        {
            this.badge.area.SetActive(false);
        }

        public void SetBadgeConstantRare(string text)
        {
            this.badge.area.SetActive(true);
            this.badge.star.gameObject.SetActive(true);
            this.badge.text.text = text;
        }

        public void SetBadgeText(string text)
        {
            this.badge.area.SetActive(true);
            this.badge.star.gameObject.SetActive(false);
            this.badge.text.text = text;
        }

    }
}
