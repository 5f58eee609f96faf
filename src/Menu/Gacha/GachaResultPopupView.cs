/*
 * Exposes the single-result popup's widgets and builds its rarity stars.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Gacha
{
    public class GachaResultPopupView : MonoBehaviour
    {
        [SerializeField] Button closeButton;

        [SerializeField] Canvas iconCanvas;

        [SerializeField] Image icon;

        [SerializeField] Text[] texts;

        [SerializeField] GameObject star;

        public Button CloseButton { get { return closeButton; } }

        public Canvas IconCanvas { get { return iconCanvas; } }

        public Image Icon { get { return icon; } }

        public Text[] Texts { get { return texts; } }

        /// <summary>
        /// Clones the first Image under star rarity - 1 times, so with one star already there,
        /// rarity 3 gives three stars. Rarity 1 or less adds none, and each call adds more.
        /// </summary>
        public void SetRarity(int rarity)
        {
            var star_origin = star.GetComponentInChildren<Image>();
            for(int i=1;i<rarity;i++)
            {
                Instantiate(star_origin, star.transform, false);
            }
        }
    }
}
