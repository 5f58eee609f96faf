/*
 * A Unity UI component for a small icon that shows a crew or parts lock message, or one of several
 * reduced layouts. SetNumber picks the message by IconType and hides the background for every
 * type. NoValidShip shows only the background and hides the lock icon, frame and text.
 * SetNoShipMode shows only the frame. Nothing is reset between calls, so elements a method leaves
 * alone keep whatever an earlier call set.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet
{
    public class ExtraIconMini : MonoBehaviour
    {
        [SerializeField]
        private Text description;

        [SerializeField]
        private GameObject background;

        [SerializeField]
        private Image frame;

        [SerializeField]
        private Image lockIcon;

        /// <summary>
        /// Ship starts at 1, so an IconType left at its default 0 matches no case and leaves the
        /// text unchanged.
        /// </summary>
        public enum IconType
        {
            Ship = 1,
            Crew,
            Parts,
        }

        public void SetNumber(int no, IconType iconType)
        {
            switch (iconType)
            {
                // Ship writes no text, so the description keeps its previous content and only the
                // background is hidden.
                case IconType.Ship:
                    break;
                case IconType.Crew:
                    description.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.CrewLock), no);
                    break;
                case IconType.Parts:
                    description.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.PartsLock), no);
                    break;
            }
            background.SetActive(false);
        }

        public void NoValidShip()
        {
            lockIcon.enabled = false;
            background.SetActive(true);
            frame.enabled = false;
            description.enabled = false;
        }

        public void Enable(bool b)
        {
            this.gameObject.SetActive(b);
        }

        /// <summary>
        /// Only the text is hidden here, so the lock icon, frame and background stay as earlier
        /// calls left them.
        /// </summary>
        public void SetAutoShipMode()
        {
            description.enabled = false;
        }

        public void SetNoShipMode()
        {
            description.enabled    = false;
            lockIcon.enabled       = false;
            background.SetActive(false);
            frame.enabled          = true;
        }
    }
}
