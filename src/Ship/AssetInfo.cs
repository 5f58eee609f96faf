/*
 * The Ship variant of AssetInfoBase, with no members of its own. Unlike the airplane variant, it
 * has no Create menu entry.
 */
namespace Marine.Ship
{
    public class AssetInfo : AssetInfoBase { }
}
