/*
 * Fills the arsenal facility popup. After the shared setup, it shows the VIP marker and the
 * player's parts limit, and unlocks parts slots and parts-production lines up to the player's
 * caps.
 */
using UniRx;
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    public class ArsenalInfomationPopupPresenter : FacilityInfomationPopupPresenterBase
    {
        public override void SetupView(FacilityModel model)
        {
            base.SetupView(model);

            var playerModel = SingletonClass<GameModel>.Instance.PlayerModel;
            var view = viewBase as ArsenalInfomationPopupView;
            if (view)
            {
                view.SetVipIconEnable();
                view.PartsCountLimitText.text = $"{playerModel.ContentsLimit.PartsCount}";
                view.UnlockPartsSlotLockIcons(playerModel.ContentsLimit.AssignPartsCap);
                view.UnlockPartsProductionLockIcons(playerModel.ContentsLimit.LimitPartsFactoryCount);
            }
        }

        public override void OnClickMoveContentsButton(FacilityModel model)
        {
            // Unlike the academy, this button leaves the home screen for the parts production
            // scene.
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FactoryDockParts");
        }
    }
}
