/*
 * Holds the reward popup's widgets and writes the ranking point into the reward description
 * format.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Popup
{
    public class PvPRewardPopupView : MonoBehaviour
    {
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Text description;
        [SerializeField]
        private RectTransform itemArea;

        public Button CloseButton { get { return closeButton; } }

        public RectTransform ItemArea { get { return itemArea; } }

        public void SetPoint(int no)
        {
            // The point is inserted as the first argument of the GetRewardText format.
            description.text = string.Format(TextManager.Get(VELBEVEX.Text.PvP.GetRewardText), no);
        }
    }
}
