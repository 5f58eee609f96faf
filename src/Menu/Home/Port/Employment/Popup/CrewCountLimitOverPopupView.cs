/*
 * Shows the owned crew count and the crew limit as plain numbers and exposes the OK and Cancel
 * buttons for the presenter. ShowInfo only writes the two counts and makes no comparison between
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Employment.Popup
{
    public class CrewCountLimitOverPopupView : MonoBehaviour
    {
        [SerializeField]
        Text ownedCrewCountText = null;

        [SerializeField]
        Text crewLimitCountText = null;

        [SerializeField]
        Button okButton = null;

        [SerializeField]
        Button cancelButton = null;

        public Button OkButton
        {
            get { return okButton; }
        }

        public Button CancelButton
        {
            get { return cancelButton; }
        }

        public void ShowInfo(int ownedCrewCount, int crewLimitCount)
        {
            ownedCrewCountText.text = string.Format("{0}", ownedCrewCount);
            crewLimitCountText.text = string.Format("{0}", crewLimitCount);
        }
    }
}
