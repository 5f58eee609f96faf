namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// AssetBundleExceptionのエラー区分
    /// </summary>
    public enum ErrorType
    {
        /// <summary>サーバーにファイルがない</summary>
        NotFound,
        /// <summary>読み込んだアセットが空</summary>
        Null,
        /// <summary>ダウンロードがタイムアウトした</summary>
        Timeout,
        /// <summary>サーバーに接続できない</summary>
        NotConnected,
    }
}
