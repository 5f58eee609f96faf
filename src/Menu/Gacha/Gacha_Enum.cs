namespace Marine.Menu.Gacha
{
    /// <summary>
    /// ガチャ種別
    /// </summary>
    public enum GachaType
    {
        Rare = 1,       // レアガチャ
        Point = 2,      // ポイントガチャ
        Ticket = 3,     // チケットガチャ
        Event = 4,      // イベントガチャ
        EventTicket = 5, // イベント交換ガチャ
        /// <summary>
        /// Values after 5 are implicit, so Beginner is 6 and Tutorial is 9; inserting before them
        /// shifts these numbers.
        /// </summary>
        Beginner,       // 初回10連ガチャ
        /// <summary>
        /// A time-limited ticket gacha that ends after its final pull.
        /// </summary>
        Stepup,         // ステップアップガチャ（期間限定のチケットガチャ、最後の回数を引いたら終了）
        Box,            // ボックスガチャ(サポート)
        Tutorial,       // チュートリアルガチャ
    }

    /// <summary>
    /// ガチャの制限タイプ
    /// </summary>
    public enum GachaLimitType
    {
        None = 1,       // 制限なし
        Day = 2,        // ログインボーナスデイリー等の開催日時で表示切替
        /// <summary>
        /// Display switches by event schedule.
        /// </summary>
        Event = 3,      // 現状使用してないが開催日時での表示切替
    }

    /// <summary>
    /// ガチャに必要なコストの種別
    /// </summary>
    public enum GachaCostType
    {
        /// <summary>
        /// PayIngotOnly accepts only paid ingots; TotalIngot counts paid and free together.
        /// </summary>
        PayIngotOnly = 1, // 課金インゴットのみ
        TotalIngot = 2,   //インゴット合計数
        Point = 3,        //交換Pt
        Ticket = 4,        //ガチャ券
    }

    /// <summary>
    /// ガチャのバッジの種別
    /// </summary>
    public enum GachaBadgeType
    {
        None = 0,    // バッジなし
        ChargeOnly = 1, // 課金のみ
        Bonus = 2,  //課金ボーナス表示
        /// <summary>
        /// ConstantRare4 to 6 guarantee the rare, SR and SSR tiers.
        /// </summary>
        ConstantRare4 = 3,  //確定レイ
        ConstantRare5 = 4,  //確定SR
        ConstantRare6 = 5,  //確定SSR
        RestCount = 6,      //残り回数表示
    }
}
