namespace Marine.Menu.LoginBonus
{
    /// <summary>
    /// ログインボーナスの状態定義
    /// </summary>
    public enum LoginBonusState
    {
        /// <summary>
        /// Monthly is 0 and covers the daily login bonus.
        /// </summary>
        Monthly = 0,  // デイリーログインボーナス
        VIP,          // VIP
        StartDash,    // スタートダッシュ
        Event,        // イベント
    }
}
