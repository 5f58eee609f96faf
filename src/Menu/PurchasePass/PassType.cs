namespace Marine.Menu.PurchasePass
{
    /// <summary>
    /// パスの状態定義
    /// </summary>
    public enum PassType
    {
        RegularPass = 1,  // 通常パス
        GoldPass,         // 超過パス
    }
}
