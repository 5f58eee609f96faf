/*
 * Holds the select screen's Inspector-assigned references and exposes them read-only to
 * FleetShipSelectPresenter. These are the OK button, the list's ScrollRect, the title text, the
 * empty-list notice and the FleetRight panel.
 */
namespace Marine.Menu.Fleet.Select
{
    using UnityEngine;
    using UnityEngine.UI;

    public class FleetShipSelectView : MonoBehaviour
    {
        [SerializeField] FleetSelectButton okButton;
        [SerializeField] ScrollRect scroll;
        [SerializeField] Text title;
        [SerializeField] private NoValidItem noValidItem;
        [SerializeField] FleetShipRightPresenter fleetRight;

        public FleetSelectButton OkButton
        {
            get { return okButton; }
        }

        public ScrollRect Scroll
        {
            get { return scroll; }
        }

        public Text Title
        {
            get { return title; }
        }

        public NoValidItem NoValidItem
        {
            get { return noValidItem; }
        }

        public FleetShipRightPresenter FleetRight
        {
            get { return fleetRight; }
        }
    }
}
