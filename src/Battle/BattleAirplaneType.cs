namespace Marine.Battle
{
    /// <summary>
    /// 航空機の種類. Fighter is 0, the type BattleLogicPartsManager gives every aircraft that is
    /// not a bomber.
    /// </summary>
    public enum BattleAirplaneType
    {
        Fighter = 0,    // 戦闘機
    }
}
