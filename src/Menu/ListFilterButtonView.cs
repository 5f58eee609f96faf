/*
 * Holds the visuals of one filter or sort button. Init records the FilterType and the on/off
 * sprites, then hides the star row, the label and the disable image; SetRarity and SetTypeName
 * show them again. SetForcus shows focus by tint for Country and by swapping sprites for Type and
 * Rarity.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu
{
    public class ListFilterButtonView : MonoBehaviour
    {
        [SerializeField]
        private Image buttonImage = default;

        [SerializeField]
        private Button button = default;

        public Button Button
        {
            get
            {
                return button;
            }
        }

        [SerializeField]
        private Text label = default;

        [SerializeField]
        private GameObject starObject = default;

        [SerializeField]
        private Image[] stars = default;

        [SerializeField]
        private Image disableImage = default;

        private FilterType type;
        private Sprite onSprite;
        private Sprite offSprite;

        public void Init(FilterType type, Sprite on, Sprite off)
        {
            this.type = type;
            onSprite = on;
            offSprite = off;

            // Init allows the optional parts to be unassigned, but SetRarity and SetTypeName need
            // starObject, stars and label to be set.
            if (starObject != null)
                starObject.SetActive(false);

            if (label != null)
                label.gameObject.SetActive(false);

            if (disableImage != null)
                disableImage.enabled = false;
        }

        public void SetForcus(bool b)
        {
            if (buttonImage == null)
                return;
            // Any other FilterType leaves the image unchanged.
            switch (type)
            {
                case FilterType.Country:
                    // An unfocused country button is tinted to half brightness and keeps its own
                    // flag sprite.
                    buttonImage.color = b ? Color.white : new Color(0.5f, 0.5f, 0.5f);
                    break;
                case FilterType.Type:
                case FilterType.Rarity:
                    buttonImage.sprite = b ? onSprite : offSprite;
                    break;
            }
        }

        public void SetButtonSprite(Sprite sprite)
        {
            buttonImage.sprite = sprite;
        }

        public void SetRarity(int num)
        {
            starObject.SetActive(true);
            // Example: with five star images and num 3, stars 0–2 are shown and 3–4 are hidden. A
            // num of 0 or less hides all of them.
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(i < num);
            }
        }

        public void SetTypeName(string name)
        {
            label.gameObject.SetActive(true);
            label.text = name;
        }
    }
}
