namespace Marine.Menu.Enhance
{
    /// <summary>
    /// 強化画面タイプ
    /// </summary>
    public enum EnhanceType
    {
        ShipLevelUp, // 艦艇レベルアップ
        /// <summary>
        /// Raises a ship past its level cap.
        /// </summary>
        ShipOverLimit,   // 艦艇カンストオーバー
        ShipEvolution, // 艦艇進化
        ShipSkill, // 艦艇スキル強化
    }

    public enum RightLayerAnimeType
    {
        Open,
        Close,
    }

    public enum HeaderAnimeType
    {
        Open,
        Close,
    }

    /// <summary>
    /// やり直しのタイプ
    /// </summary>
    public enum RetryCostType
    {
        /// <summary>
        /// Starts at 1; 0 names no retry cost.
        /// </summary>
        Ticket = 1,
        Ingot = 2
    }
}
