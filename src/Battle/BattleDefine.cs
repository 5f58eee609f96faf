/*
 * Holds one read-only battle integer, fixed at 100 when the class initializes.
 */
namespace Marine.Battle
{
    //-------------------
    /// <summary>
    /// バトル用の定数
    /// </summary>
    //-------------------
    public static class BattleDefine
    {
        public static readonly int BATTLE_DAMAGE_RATE = 100;
    }
}
