/*
 * Holds the Inspector-assigned widgets of the crew select screen and exposes them through
 * read-only properties. FleetCrewSelectPresenter reads them to build the crew list and to drive
 * the OK button and the right panel.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Select
{
	public class FleetCrewSelectView : MonoBehaviour
	{
		[SerializeField]
        private FleetSelectButton okButton;
        [SerializeField]
        private ScrollRect scroll;
        [SerializeField]
        private Text title;
        [SerializeField]
        private NoValidItem noValidItem;
        /// <summary>
        /// Right panel presenter. The crew select presenter forwards initialize, foreground and
        /// animation calls to it and passes it the chosen crew together with the slot's current
        /// crew.
        /// </summary>
        [SerializeField]
        private FleetCrewRightPresenter fleetRight;

        public FleetSelectButton OkButton
        {
            get
            {
                return this.okButton;
            }
        }

        public ScrollRect Scroll
        {
            get
            {
                return this.scroll;
            }
        }

        public Text Title
        {
            get
            {
                return this.title;
            }
        }

        public NoValidItem NoValidItem
        {
            get
            {
                return this.noValidItem;
            }
        }

        public FleetCrewRightPresenter FleetRight
        {
            get
            {
                return this.fleetRight;
            }
        }
    }
}
