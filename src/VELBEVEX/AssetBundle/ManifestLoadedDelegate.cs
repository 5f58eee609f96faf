namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// マニフェストの読み込み完了後に実行する処理
    /// </summary>
    public delegate void ManifestLoadedDelegate();
}
