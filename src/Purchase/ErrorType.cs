namespace Marine.Purchase
{
    /// <summary>
    /// 販売処理時のエラー内容
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// Only None means no error; Unknown catches anything not covered above.
        /// </summary>
        None,

        // インスペクタに登録したIDが不正
        AppNotKnown,
        // アプリがアプリストアに登録されていない
        PurchasingUnavailable,
        // 登録されているのに該当する商品その物がない??
        NoProductsAvailable,
        // 購入失敗
        PurchaseFailed,
        // 検証失敗
        ValidationFailed,
        // ネットワークにつながってない
        NotNetworkReachable,
        // ユーザーが課金をキャンセル
        UserCancelled,
        // アプリがバックグラウンドに入ったとき
        SuspendResume,
        // Unibillの不明なエラー
        Unknown,
    }
}
