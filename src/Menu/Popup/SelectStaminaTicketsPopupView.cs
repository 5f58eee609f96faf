/*
 * Holds the serialized references of the ticket-selection popup and exposes them read-only to its
 * presenter, which fills the icons, names and counts itself; its only logic is choosing the
 * description text.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
    public class SelectStaminaTicketsPopupView : MonoBehaviour
    {
        [SerializeField] private SelectionItemIcon halfRecoverButton = null;
        [SerializeField] private SelectionItemIcon allRecoverButton = null;
        [SerializeField] private Button closeButton = null;

        [SerializeField] private CommonButton okButton = null;
        [SerializeField] private Text halfTicketName = null;
        [SerializeField] private Text allTicketName = null;
        [SerializeField] private Text afterHalfTicketCount = null;
        [SerializeField] private Text afterAllTicketCount = null;
        [SerializeField] private Text description = null;

        public SelectionItemIcon HalfRecoverButton { get { return halfRecoverButton; } }
        public SelectionItemIcon AllRecoverButton { get { return allRecoverButton; } }
        public Button CloseButton { get { return closeButton; } }
        public CommonButton OkButton { get { return okButton; } }
        public Text HalfTicketName { get { return halfTicketName; } }
        public Text AllTicketName { get { return allTicketName; } }
        public Text AfterHalfTicketCount { get { return afterHalfTicketCount; } }
        public Text AfterAllTicketCount { get { return afterAllTicketCount; } }

        /// <summary>
        /// When the popup was opened automatically, the description first explains the stamina
        /// shortage and then, on a new line, asks the player to choose an item; otherwise only the
        /// question is shown.
        /// </summary>
        public void SetView(bool isAutomatically)
        {
            description.text = isAutomatically
                ? TextManager.Get(VELBEVEX.Text.Sally.LackStaminaDescriptionSimple) + "\n" +
                  TextManager.Get(VELBEVEX.Text.Sally.ChooseItem)
                : TextManager.Get(VELBEVEX.Text.Sally.ChooseItem);
        }
    }
}
