/*
 * The Marine.Airplane variant of AssetInfoBase. It adds no members of its own, and an asset of it
 * can be created from the Unity Create menu.
 */
using UnityEngine;

namespace Marine.Airplane
{
    [CreateAssetMenu(menuName = "ScriptableObject/3DModel/AirplaneAssetInfo",
                     fileName = "AssetInfo",
                     order    = 10000)]
    public class AssetInfo : AssetInfoBase { }
}
