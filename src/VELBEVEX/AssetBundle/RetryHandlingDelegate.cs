using System;

namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// アセット読み込み失敗時の処理. retryEvent, errorEvent, ignoreEvent のどれかを呼ぶ.
    /// </summary>
    public delegate void RetryHandlingDelegate(AssetBundleException exception, Action retryEvent, Action errorEvent, Action ignoreEvent);
}
