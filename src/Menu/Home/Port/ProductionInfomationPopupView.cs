/*
 * Adds a VIP marker and two production labels to the shared popup widgets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class ProductionInfomationPopupView : FacilityInfomationPopupViewBase
    {
        [SerializeField] private Image vipIconImage;
        [SerializeField] private Text productionValueText;
        [SerializeField] private Text materialMaxText;

        public Text ProductionValueText { get { return productionValueText; } }
        public Text MaterialMaxText { get { return materialMaxText; } }

        public void SetVipIconEnable(FacilityModel model)
        {
            // Unlike the other views, the VIP state comes from the facility's own production data
            // rather than a global model.
            vipIconImage.enabled = model.Production.IsVipQuantityUp;
        }
    }
}
