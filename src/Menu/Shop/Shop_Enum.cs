namespace Marine.Menu.Shop
{
    /// <summary>
    /// ショップパネルの大分類
    /// </summary>
    public enum ShopType
    {
        Store = 1, // ショップ
        Ingot,     // インゴットの購入Webビュー
        ExchangePoint, // 交換所画面を開く
    }
    public enum PurchaseType
    {
        /// <summary>
        /// True is 0 and marks a normal, buyable item.
        /// </summary>
        True = 0, // 通常商品
        SoldOut,     // 売り切れ商品
        TimeLimit,     // 時間切れ商品
    }
    public enum CostType
    {
        None = 0, // なし
        /// <summary>
        /// Paid with the in-game currency under the charged-ingot rule.
        /// </summary>
        ChargeIngot = 1,     // 課金ゲーム内通過じゃないが支払い方法はゲーム内通貨
        AllIngot = 2,     // インゴットのみ
        ExchangePoint = 3,    // 交換ポイント
    }
}
