/*
 * Builds the rank line from the PvP result format string and fills it with the two parts, then
 * resizes every label to its preferred width and height so each one fits its text.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Popup
{
    public class PvPRankAppearance : MonoBehaviour
    {
        [SerializeField]
        private Text[] texts;


        public void SetRank(string noText, string rankText)
        {
            texts[1].text = string.Format(TextManager.Get(VELBEVEX.Text.PvP.PvPResultRank), noText, rankText);

            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].rectTransform.sizeDelta = new Vector2(texts[i].preferredWidth, texts[i].preferredHeight);
            }
        }
    }
}
