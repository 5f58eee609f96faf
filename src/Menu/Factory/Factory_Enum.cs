namespace Marine.Menu.Factory
{
    // ドックタイプ
    public enum DockType
    {
        Ship,
        Parts,
    }

    /// <summary>
    /// 工厰の状態
    /// </summary>
    public enum FactoryState
    {
        /// <summary>
        /// Starts at 1, so 0 is not a valid state.
        /// </summary>
        Empty = 1,  // 空き
        Working,    // 作業中
        Complete,   // 完了
        Locked,     // 解放なし
    }

    public enum Shortcut
    {
        None = 0,         // どちらも要求しない
        Ticket = 1,     // 時間短縮アイテムを要求する
        Ingot = 2,      // インゴットを要求する
    }

    public enum MasterRequest
    {
        No = 0,     // 特になし
        /// <summary>
        /// Yes means there are not enough ingots and a purchase is requested.
        /// </summary>
        Yes = 1     // インゴットが足らず購入要求
    }
}
