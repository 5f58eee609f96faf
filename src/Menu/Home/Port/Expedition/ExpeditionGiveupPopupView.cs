/*
 * Holds the six UI references of the give-up popup, assigned in the Unity inspector, and exposes
 * them as read-only properties. The presenter fills the texts and subscribes to the buttons
 * through them. Each property returns the serialized reference itself, so it is null until it is
 * wired in the prefab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Expedition
{
	public class ExpeditionGiveupPopupView : MonoBehaviour
	{
		[SerializeField]
		private Text fleetNameText;
        public Text FleetNameText
        {
            get { return fleetNameText; }
        }

		[SerializeField]
		private Text expeditionAreaNameText;
        public Text ExpeditionAreaNameText
        {
            get { return expeditionAreaNameText; }
        }

		[SerializeField]
		private Text expeditionTimerText;
        public Text ExpeditionTimerText
        {
            get { return expeditionTimerText; }
        }

		[SerializeField]
		private Text warningText;
        public Text WarningText
        {
            get { return warningText; }
        }

		[SerializeField]
		private Button closeButton;
        public Button CloseButton
        {
            get { return closeButton; }
        }

		[SerializeField]
		private Button okButton;
        public Button OkButton
        {
            get { return okButton; }
        }
	}
}
