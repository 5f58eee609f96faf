/*
 * Passive view for the caution popup. It toggles one of two title images, writes localized
 * remaining-days and remaining-count text, and exposes the close button for the presenter to
 * subscribe to.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.PurchasePass
{
    public class PurchasePassCautionView : MonoBehaviour
    {
        [SerializeField] private Image titleRegular;
        [SerializeField] private Image titleGold;
        [SerializeField] private Text remainLimit;
        [SerializeField] private Text remainCount;
        [SerializeField] private Button closeButton;

        public Button CloseButton { get { return closeButton; } }

        /// <summary>
        /// Exactly one title image stays active after either Show method.
        /// </summary>
        public void ShowRegularTitle()
        {
            titleRegular.gameObject.SetActive(true);
            titleGold.gameObject.SetActive(false);
        }

        public void ShowGoldTitle()
        {
            titleRegular.gameObject.SetActive(false);
            titleGold.gameObject.SetActive(true);
        }

        public void SetLimit(int day)
        {
            remainLimit.text = string.Format(TextManager.Get(VELBEVEX.Text.PurchasePass.RemainDay), day);
        }

        /// <summary>
        /// remain is format argument 0 and max is argument 1.
        /// </summary>
        public void SetReceiveCount(int remain, int max)
        {
            remainCount.text = string.Format(TextManager.Get(VELBEVEX.Text.PurchasePass.RemainReceiveCount), remain, max);
        }
    }
}
