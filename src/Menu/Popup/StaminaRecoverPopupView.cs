/*
 * Holds the stamina recovery popup's controls and fills its title, description and caution from
 * localized text for the Story or Pvp stamina type.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
    public class StaminaRecoverPopupView : MonoBehaviour
    {
        [SerializeField] private Button recoverButton = null;
        [SerializeField] private Button closeButton = null;
        /// <summary>
        /// Parent transform under which the presenter instantiates the cost board.
        /// </summary>
        [SerializeField] private RectTransform costBoardBase = null;
        [SerializeField] private Text title = null;
        [SerializeField] private Text description = null;
        /// <summary>
        /// Caution line, set per stamina type in SetView.
        /// </summary>
        [SerializeField] private Text caution = null;

        public Button RecoverButton { get { return recoverButton; } }
        public Button CloseButton { get { return closeButton; } }
        public RectTransform CostBoardBase { get { return costBoardBase; } }

        /// <summary>
        /// Story and Pvp use parallel text keys from the Sally and PvP tables; any other type
        /// leaves all three texts unchanged. When the popup was opened automatically, the
        /// description states the shortage and then, on a new line, asks whether to recover;
        /// otherwise only the question appears.
        /// </summary>
        public void SetView(StaminaType staminaType,bool isAutomatically)
        {
            switch (staminaType)
            {
                case StaminaType.Story:
                    title.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Sally.RecoverStamina);
                    description.text = isAutomatically
                        ? VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Sally.LackStaminaDescription) + "\n" +
                          VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Sally.LackStaminaQuestion)
                        : VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Sally.LackStaminaQuestion);
                    caution.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Sally.LackStaminaCaution);
                    break;
                case StaminaType.Pvp:
                    title.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.RecoverPvPStamina);
                    description.text = isAutomatically
                        ? VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.LackStaminaDescription) + "\n" +
                          VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.LackStaminaQuestion)
                        : VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.LackStaminaQuestion);
                    caution.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.LackStaminaCaution);
                    break;
            }
        }
    }
}
