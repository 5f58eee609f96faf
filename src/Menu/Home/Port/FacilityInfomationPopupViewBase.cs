/*
 * Shared widget holder for facility info popups. Subclass views add facility-specific fields, and
 * presenters read every widget through these read-only properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class FacilityInfomationPopupViewBase : MonoBehaviour
    {
        [SerializeField] private Text titleText;
        [SerializeField] private Image facilityIcon;
        [SerializeField] private Text facilityLvText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Button closeButton;
        [SerializeField] private Button expansionButton;
        [SerializeField] private Button shortcutButton;
        [SerializeField] private Button moveContentsButton;

        public Text TitleText { get { return titleText; } }
        public Image FacilityIcon { get { return facilityIcon; } }
        public Text FacilityLvText { get { return facilityLvText; } }
        /// <summary>
        /// The property name is spelled DscriptionText, and subclasses such as the job center
        /// presenter use it as is.
        /// </summary>
        public Text DscriptionText { get { return descriptionText; } }
        public Button CloseButton { get { return closeButton; } }
        /// <summary>
        /// Expansion, shortcut and move-contents buttons may be left unassigned; the presenter base
        /// checks each before use.
        /// </summary>
        public Button ExpansionButton { get { return expansionButton; } }
        public Button ShortcutButton { get { return shortcutButton; } }
        public Button MoveContentsButton { get { return moveContentsButton; } }
    }
}
