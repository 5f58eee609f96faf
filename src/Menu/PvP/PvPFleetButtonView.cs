/*
 * Keeps the fleet entry's Text and Image references and exposes them to PvPFleetButton. That class
 * writes the fleet name and toggles the focus and selected-flag images directly through these
 * properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PvP
{
    public class PvPFleetButtonView : MonoBehaviour
    {
        [SerializeField]
        private Text fleetName = null;
        [SerializeField]
        private Text totalCapability = null;
        [SerializeField]
        private  Image selectedFlagIcon = null;
        [SerializeField]
        private  Image focusImage = null;
        [SerializeField]
        private RectTransform iconBase;

        public Text FleetName
        {
            get { return fleetName; }
        }

        public Image SelectedFlagIcon
        {
            get { return selectedFlagIcon; }
        }

        public Image FocusImage
        {
            get { return focusImage; }
        }

        public RectTransform IconBase
        {
            get { return iconBase; }
        }

        public void SetTotalCapability(int no)
        {
            // Writes the value as a plain integer with no grouping, e.g. 9999999 stays "9999999".
            totalCapability.text = no.ToString();
        }
    }
}
