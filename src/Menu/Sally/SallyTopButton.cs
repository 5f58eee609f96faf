/*
 * Wraps one menu button and its badge. SetBadge shows the badge only for text that is neither null
 * nor empty, and writes that text to both labels. StartButton makes the button clickable; the view
 * calls it for each button once the manager's delay has passed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally
{
    public class SallyTopButton : MonoBehaviour
    {
        /// <summary>
        /// ボタン
        /// </summary>
        [SerializeField]
        private Button button;

        /// <summary>
        /// バッジ
        /// </summary>
        [SerializeField]
        private GameObject badge;

        /// <summary>
        /// Gets the same string as badgeText on every SetBadge call.
        /// </summary>
        [SerializeField]
        private Text badgeSizeText;

        [SerializeField]
        private Text badgeText;

        public Button Button
        {
            get
            {
                return this.button;
            }
        }

        /// <summary>
        /// バッジの文字列を設定. 空なら非表示.
        /// </summary>
        public void SetBadge(string text)
        {
            // Only the badge object is toggled, but both labels are still written, so an empty or
            // null value also clears the old text.
            this.badge.SetActive(text != null && text != string.Empty);
            this.badgeSizeText.text = text;
            this.badgeText.text = text;
        }

        /// <summary>
        /// ボタンの動作を開始.
        /// </summary>
        public void StartButton()
        {
            this.button.interactable = true;
        }
    }
}
