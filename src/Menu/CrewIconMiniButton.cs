/*
 * Button wrapper that specialises the generic IconMiniButton for CrewIconMini contents.
 */
using UnityEngine;

namespace Marine.Menu
{
    public class CrewIconMiniButton : IconMiniButton<CrewIconMini>
    {
    }
}
