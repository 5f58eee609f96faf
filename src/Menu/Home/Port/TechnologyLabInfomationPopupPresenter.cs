/*
 * Fills the technology lab's info popup from the player's content limits and locks after the base
 * setup. It sets the VIP icon, the fleet count text, the unlocked fleet slot icons, and the
 * overlimit and evolution lock overlays. It also adds the first next-release entry when one
 * exists. The move-contents button does nothing here.
 */
using System.Linq;
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    public class TechnologyLabInfomationPopupPresenter : FacilityInfomationPopupPresenterBase
    {
        [SerializeField] private RectTransform nextReleaseContentHolderTr;
        [SerializeField] private FacilityNextReleaseContentsController nextContentsPrefab;
        
        public override void SetupView(FacilityModel model)
        {
            base.SetupView(model);
            var playerModel = GameModel.Instance.PlayerModel;
            var technologyLabInfomationPopupView = viewBase as TechnologyLabInfomationPopupView;
            if (technologyLabInfomationPopupView)
            {
                technologyLabInfomationPopupView.SetVipIconEnable();

                technologyLabInfomationPopupView.FleetCountLimitText.text =
                    $"{playerModel.ContentsLimit.FleetCount}";
                // AssignShipCap sets how many slots the view unlocks, so it must not exceed the
                // view's icon array lengths.
                technologyLabInfomationPopupView.UnlockFleetSetLockIcons(playerModel.ContentsLimit.AssignShipCap);
                technologyLabInfomationPopupView.UnlockLimitOverAndEvolution(
                    playerModel.ContentsLock.IsUnlockShipOverlimit, playerModel.ContentsLock.IsUnlockShipEvolution);
                
                // Only the first entry is instantiated, under nextReleaseContentHolderTr. An empty
                // list leaves the holder unchanged.
                var nextReleaseContentModel = model.NextReleaseContentList.FirstOrDefault();
                if (nextReleaseContentModel != null)
                {
                    var c = Instantiate(
                        nextContentsPrefab,
                        nextReleaseContentHolderTr,
                        false
                    );
                    c.Setup(nextReleaseContentModel);
                }
            }
        }

        public override void OnClickMoveContentsButton(FacilityModel model)
        {
        }
    }
}
