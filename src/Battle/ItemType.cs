namespace Marine.Battle
{
    //-------------------
    /// <summary>
    /// Item type numbers of the rewards on the battle mock sheet (the debug battle of
    /// BattleManager). Both kinds are ships, given as Marine.ItemType numbers.
    /// </summary>
    //-------------------
    public static class ItemType
    {
        /// <summary>ドロップ艦・アイテム</summary>
        public const int GearShip = (int)Marine.ItemType.Ship;

        /// <summary>特別報酬の艦</summary>
        public const int Aiden = (int)Marine.ItemType.Ship;
    }
}
