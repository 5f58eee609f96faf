/*
 * Fills a production facility's popup with its VIP marker, production rate and storage cap. The
 * move-contents button does nothing.
 */
using UniRx;

namespace Marine.Menu.Home.Port
{
    public class ProductionInfomationPopupPresenter : FacilityInfomationPopupPresenterBase
    {
        public override void SetupView(FacilityModel model)
        {
            base.SetupView(model);

            var view = viewBase as ProductionInfomationPopupView;
            if (view)
            {
                view.SetVipIconEnable(model);
                // ProductionQuantity is shown with a "/60s" suffix, e.g. 12 appears as 12/60s.
                view.ProductionValueText.text = $"{model.Production.ProductionQuantity}/60s";
                view.MaterialMaxText.text = $"{model.Production.MaxQuantity}";
            }
        }

        public override void OnClickMoveContentsButton(FacilityModel model)
        {
        }
    }
}
