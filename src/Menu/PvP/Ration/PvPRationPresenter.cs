/*
 * Reuses the shared ration presenter and changes only where it goes next: the PvPConfirm scene,
 * with no scene argument.
 */
using VELBEVEX;
using VELBEVEX.Network;
using VELBEVEX.Text;
using Marine.Menu.Sally.Ration;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Marine.Menu.PvP.Ration
{
    public class PvPRationPresenter : RationBasePresenter
    {
        public override void GotoNextScene()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPConfirm", null);
        }

    }
}
