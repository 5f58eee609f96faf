namespace Marine.Menu.SubMenu
{
    /// <summary>
    /// メニュータブ画面の各メニュータイプ
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// Explicit values 0 to 10 keep tab order fixed under reordering.
        /// </summary>
        UserProfile = 0,    // プロフィール
        Option = 1,         // オプション
        Help = 2,           // ヘルプ
        LoginBonus = 3,     // ログインボーナス
        Collection = 4,     // 艦船図鑑
        OfficialSite = 5,   // 公式サイト
        Query = 6,          // UP用連携
        Succession = 7,     // 引継ぎ
        ClearCatche = 8,    // キャッシュ削除
        Copyright = 9,      // 著作権情報
        Title = 10,          // タイトルに戻る
    }
}
