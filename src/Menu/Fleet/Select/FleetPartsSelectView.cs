/*
 * Holds the serialized references of the parts-selection screen and exposes them read-only. The
 * presenter reaches the OK button, the scroll area, the empty-list notice and the right panel
 * through these properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Select
{
    public class FleetPartsSelectView : MonoBehaviour
    {
        [SerializeField]
        FleetSelectButton okButton;
        [SerializeField]
        ScrollRect scroll;
        [SerializeField]
        Text title;
        [SerializeField]
        NoValidItem noValidItem;
        [SerializeField]
        FleetPartsRightPresenter fleetRight;


        public FleetSelectButton OkButton { get { return okButton; } }
        public ScrollRect Scroll { get { return scroll; } }
        public Text Title { get { return title; } }
        public NoValidItem NoValidItem { get { return noValidItem; } }
        public FleetPartsRightPresenter FleetRight
        {
            get { return fleetRight; }
        }
    }
}
