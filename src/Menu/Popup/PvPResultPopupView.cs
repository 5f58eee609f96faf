/*
 * Holds the result popup's widgets and splits a rank name for the rank display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
    public class PvPResultPopupView : MonoBehaviour
    {
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Text description;
        [SerializeField]
        private RawImage banner;
        [SerializeField]
        private PvPRankAppearance rankAppearance;

        public Button CloseButton { get { return closeButton; } }

        public Text Description { get { return description; } }

        public RawImage Banner { get { return banner; } }

        public void SetRankAppearance(bool isUp, string rankNameString)
        {
            var str = rankNameString;
            // The last character becomes the rank part and the rest the preceding part, so "AB3"
            // gives "AB" and "3". An empty string makes Substring throw.
            var rankString = str.Substring(str.Length - 1, 1);
            str = str.Remove(str.Length - 1, 1);

            rankAppearance.SetRank(str, rankString);
        }
    }
}
