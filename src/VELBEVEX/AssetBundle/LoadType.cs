namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// アセットの読み込み元. AssetBundleConfig picks one; AssetLoader builds the matching loader.
    /// </summary>
    public enum LoadType
    {
        /// <summary>サーバーからアセットバンドルをダウンロード</summary>
        Network,
        /// <summary>StreamingAssetsのアセットバンドル</summary>
        StreamingAssets,
        /// <summary>Resourcesから直接読み込み</summary>
        ResourcesLoad,
    }
}
