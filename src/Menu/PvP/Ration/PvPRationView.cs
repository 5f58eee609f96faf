/*
 * Gives the PvP ration screen its own view type, adding nothing to RationView.
 */
using Marine.Menu.Sally.Ration;

namespace Marine.Menu.PvP.Ration
{
    public class PvPRationView : RationView
    {

    }
}
