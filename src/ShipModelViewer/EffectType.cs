/*
 * Lists the ship model viewer's effect kinds; Bomb is 0.
 */
namespace Marine.ShipModelViewer
{
    // エフェクトの種類
    public enum EffectType
    {
        Bomb,
        Attack,
    }
}
