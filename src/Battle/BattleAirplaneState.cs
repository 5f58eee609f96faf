namespace Marine.Battle
{
    /// <summary>
    /// 航空機の状態. A carrier holds its planes in pairs, one airborne and one on standby; the
    /// standby entry is 0, as the second entry of each pair in BattleLogicPartsManager.
    /// </summary>
    public enum BattleAirplaneState
    {
        Standby = 0,    // 待機中
        Airborne = 1,   // 発艦中
    }
}
