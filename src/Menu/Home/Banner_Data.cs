using UnityEngine;

namespace Marine.Menu.Home
{
    /// <summary>
    /// バナー種別
    /// </summary>
    public enum BannerType
    {
        WebView,      // ウェーブビュー
        OpenURL,      // アプリ外部ブラウザ起動
        ChangeScene,  // シーン遷移
        Shop,         // ショップへ遷移
        Competition   // イベントへ遷移
    }

    [System.Serializable]
    public struct BannerData
    {
        /// <summary>
        /// Type selects how a tap is handled; the sprite is the image shown.
        /// </summary>
        public BannerType    type;   // バナー種別
        public global::UnityEngine.Sprite   sprite; // バナータイプの表示先画像
    }
}
