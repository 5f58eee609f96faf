/*
 * Declares the dummy airplane prefab as a PreloadPrefab type without adding members.
 */
using VELBEVEX;
using UnityEngine;

namespace Marine.Battle
{
    public class BattleDummyAirPlanePrefab : PreloadPrefab<BattleDummyAirPlanePrefab>
    {
    }
}
