namespace Marine.Fog
{
    /// <summary>
    /// フォグの種別
    /// </summary>
    public enum FogKind
    {
        /// <summary>
        /// Battle is fog in combat; Underwater is the underwater view for submarines.
        /// </summary>
        Battle,         // 戦闘時の霧
        Underwater,     // 潜水艦の水中
    }
}
