/*
 * Holds the recovery result popup's controls and formats the before and after stamina values as
 * current over maximum text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
    public class StaminaRecoverResultPopupView : MonoBehaviour
    {
        [SerializeField] private Button closeButton = null;
        [SerializeField] private Text title = null;
        [SerializeField] private Text beforeText = null;
        [SerializeField] private Text afterText = null;
        [SerializeField] private RectTransform beforeTicketBase = null;
        [SerializeField] private RectTransform afterTicketBase = null;
        
        public Button CloseButton { get { return closeButton; } }
        public Text Title { get { return title; } }
        public RectTransform BeforeTicketBase { get { return beforeTicketBase; } }
        public RectTransform AfterTicketBase { get { return afterTicketBase; } }

        public void SetStamina(int before, int after, int maxfuel,StaminaType staminaType)
        {
            // Story values are padded to three digits and others to two, so 5 of 120 gives 005/120
            // and 7 of 10 gives 07/10; the highlight variant wraps the current value in a
            // rich-text color tag whose color is the third format argument.
            var pattern = staminaType == StaminaType.Story ? "{0:D3}/{1:D3}" : "{0:D2}/{1:D2}";
            var patternHighColor = staminaType == StaminaType.Story ? "<color={2}>{0:D3}</color>/{1:D3}" : "<color={2}>{0:D2}</color>/{1:D2}";

            // A value at or above the maximum, such as 120 of 120, is drawn in the highlight
            // color; a value below it uses the plain pattern.
            if (before < maxfuel)
            {
                beforeText.text = string.Format(pattern, before, maxfuel);
            }
            else
            {
                beforeText.text = string.Format(patternHighColor, before, maxfuel, MenuConfig.HighColorCode);
            }

            if (after < maxfuel)
            {
                afterText.text = string.Format(pattern, after, maxfuel);
            }
            else
            {
                afterText.text = string.Format(patternHighColor, after, maxfuel, MenuConfig.HighColorCode);
            }
        }
    }
}
