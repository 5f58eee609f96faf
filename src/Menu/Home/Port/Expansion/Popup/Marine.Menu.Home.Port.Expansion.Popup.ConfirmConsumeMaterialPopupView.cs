/*
 * Holds the confirmation popup's message text and its OK and cancel buttons. SetMessage inserts
 * the facility name into a localized template from TextManager, so the template's placeholder
 * decides where the name appears.
 */
namespace Marine.Menu.Home.Port.Expansion.Popup
{
    using UnityEngine;
    using UnityEngine.UI;

    using VELBEVEX.Text;

    /// <summary>
    /// Confirm Consume material popup view
    /// </summary>
    public class ConfirmConsumeMaterialPopupView : MonoBehaviour
    {
        /// <summary>
        /// メッセージテキスト
        /// </summary>
        [SerializeField]
        private Text messageText;

        [SerializeField]
        private Button okButton;

        [SerializeField]
        private Button cancelButton;
        
        public Button OkButton
        {
            get { return this.okButton; }
        }

        public Button CancelButton
        {
            get { return this.cancelButton; }
        }

        /// <summary>
        /// Sets the bottom text.
        /// </summary>
        public void SetMessage(string facilityName)
        {
            // Only the {0} placeholder is filled; the template comes from the Town text table.
            var message = string.Format (TextManager.Get(VELBEVEX.Text.Town.ExpansionConfirmationMessage), facilityName);
            this.messageText.text = message;
        }
        
    }
}
