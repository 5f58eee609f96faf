/*
 * Fills the dock facility popup with the player's ship level cap, ship count cap and number of
 * unlocked ship production lines, plus the VIP marker. The move-contents button opens the ship
 * production scene.
 */
using UniRx;
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    public class DockInfomationPopupPresenter : FacilityInfomationPopupPresenterBase
    {
        public override void SetupView(FacilityModel facilityModel)
        {
            base.SetupView(facilityModel);

            var playerModel = SingletonClass<GameModel>.Instance.PlayerModel;
            var view = viewBase as DockInfomationPopupView;
            if (view)
            {
                view.SetVipIconEnable();
                view.FleetLvLimitText.text = $"{playerModel.ContentsLimit.ShipLevel}";
                view.FleetCountLimitText.text = $"{playerModel.ContentsLimit.ShipCount}";
                view.UnlockShipProductionLockIcons(playerModel.ContentsLimit.LimitShipFactoryCount);
            }
        }

        public override void OnClickMoveContentsButton(FacilityModel model)
        {
            // The scene key differs from the arsenal's only in its suffix, which picks ships
            // instead of parts.
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FactoryDockShip");
        }
    }
}
