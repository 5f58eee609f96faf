namespace Marine.Menu.Sally
{
    /// <summary>
    /// ステージの状態
    /// </summary>
    public enum StageState
    {
        NotCleared = 1, // 未クリア
        Cleared,        // クリア済
        /// <summary>
        /// Completed is for a stage where every ship has cleared it.
        /// </summary>
        Completed,      // 全館クリア済
    }

    /// <summary>
    /// DLC・シナリオテキストの参照：報酬受け取りステータス管理enum
    /// </summary>
    public enum RewardState
    {
        NotGet = 0,  //受け取っていない
        Got          //受け取った
    }

    public enum RewardType
    {
        Area = 1, // ステージ報酬
        ClearRank,   // クリアランク報酬
        FirstClear, // 初回報酬
    }

    /// <summary>
    /// None is 0 and means the sortie may proceed; other values give the reason it is blocked.
    /// </summary>
    public enum SallyState
    {
        None = 0,                 // 移動できる
        NoShip = 1,               // 保有艦船不足
        IsExpedition = 2,         // 艦隊が遠征中
        /// <summary>
        /// Blocks the move when the fleet capacity is exceeded.
        /// </summary>
        IsCostOver = 3,           // 収容艦隊数オーバー時の移動不可
    }
}
