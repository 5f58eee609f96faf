/*
 * PvP formation screen that reuses the sally formation presenter and, on proceeding, opens
 * PvPConfirm behind a loading transition.
 */
using Marine.Menu.Sally.Formation;

namespace Marine.Menu.PvP.Formation
{
    public class PvPFormationPresenter : FormationBasePresenter
    {
        public override void GotoNextScene()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPConfirm", null, null, false, TransitionType.Loading);
        }
    }
}
