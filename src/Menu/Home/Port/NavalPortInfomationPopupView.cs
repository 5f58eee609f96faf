/*
 * Adds the naval port's two expedition limit labels to the shared popup widgets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class NavalPortInfomationPopupView : FacilityInfomationPopupViewBase
    {
        [SerializeField] private Text expeditionFleetLimitText;
        [SerializeField] private Text expeditionSeaLimitText;

        public Text ExpeditionFleetLimitText { get { return expeditionFleetLimitText; } }
        public Text ExpeditionSeaLimitText { get { return expeditionSeaLimitText; } }
    }
}
