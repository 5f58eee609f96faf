/*
 * Fills the academy facility popup. After the shared title and level setup, it shows the VIP
 * marker and the player's crew count limit, and unlocks as many crew-assignment slots as the
 * player's cap allows.
 */
using UniRx;

namespace Marine.Menu.Home.Port
{
    public class AcademyInfomationPopupPresenter : FacilityInfomationPopupPresenterBase
    {
        public override void SetupView(FacilityModel model)
        {
            base.SetupView(model);

            var playerModel = SingletonClass<GameModel>.Instance.PlayerModel;
            var view = viewBase as AcademyInfomationPopupView;
            if (view)
            {
                view.SetVipIconEnable();
                view.CrewCountLimitText.text = $"{playerModel.ContentsLimit.CrewCount}";
                view.UnlockCrewAssignLockIcons(playerModel.ContentsLimit.AssignCrewCap);
            }
        }

        /// <summary>
        /// The move-contents button does nothing for the academy.
        /// </summary>
        public override void OnClickMoveContentsButton(FacilityModel model)
        {
                
        }
    }
}
