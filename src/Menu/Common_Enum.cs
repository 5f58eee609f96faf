/*
 * Declares shared menu data: serializable scene settings, a camera pose, board, shop, friend popup
 * and material enums, a sort button pairing, a news entry and scene callbacks. The ShopType
 * declared here is a separate type from Marine.Menu.Shop.ShopType.
 */
using UnityEngine;

namespace Marine.Menu
{
    //各シーン共有で使用できるシーンデータの敷居
    [System.Serializable]
    public struct CommonElement
    {
        // ヘッダーの状態
        public global::Marine.Menu.HeaderState headerState;
        // 上移動ボタンが付くかどうか
        public bool hasTopButton;
        // 戻るボタンが付くかどうか
        public bool hasBackButton;
        // このシーンで使用するUIのカメラ
        public Camera cameraUI;
        // 戻るボタン
        public bool isDontBack;
        // シーンを跨いで破棄されないよう
        public bool isDontDestroy;
        // 共有品ボードの種類
        public CommonBoardType commonBoardType;
        // ウィンドウ表示アニメーション
        public Animator windowAnime;
        // 背景テクスチャ
        public Texture2D bgTexture;
        // BGMタイプ
        public Bgm.BgmManager.BgmType bgmType;
    }

    // カメラの位置と回転
    [System.Serializable]
    public struct CameraType
    {
        public Vector3 Pos;
        public Vector3 Rot;
    }

    public enum CommonBoardType
    {
        /// <summary>
        /// None is -1 so that Normal takes 0; a default CommonBoardType is therefore Normal, not
        /// None.
        /// </summary>
        None = -1,

        // 標準
        Normal = 0,
    }

    public enum BoardAnimeType
    {
        Open,
        Close,

        // 動かさない
        StayOpen,
        StayClose,
    }

    /// <summary>
    /// ショップ種別
    /// </summary>
    public enum ShopType
    {
        /// <summary>
        /// BaseShop is 0, so the default ShopType here is BaseShop.
        /// </summary>
        BaseShop = 0, // ベースショップ
        SoenShop,     // ソロモンショップ（課金ショップ）
    }

    /// <summary>
    /// フレンド詳細情報のポップアップに切り替える種類
    /// </summary>
    public enum DetailFriendPopupType
    {
        CloseOnly,       // 閉じるのみ
        FriendRequest,   // 申請中
        FriendRemove,    // フレンド削除
    }

    /// <summary>
    /// 資源の種類
    /// </summary>
    public enum MaterialType
    {
        /// <summary>
        /// Values follow position, so Steel is 0 and Oil is 4.
        /// </summary>
        Steel, // 鉄
        Rubber,   // ゴム
        BuildingMaterial, // 建築資材
        Foodstuff,   // 食料
        Oil, // 油
    }

    /// <summary>
    /// ソートボタンの順番
    /// </summary>
    [System.Serializable]
    public struct SortingOrderData
    {
        /// <summary>
        /// Pairs a sort order with its list filter button presenter.
        /// </summary>
        public SortingOrderType type;
        public ListFilterButtonPresenter button;
    }

    #region 共有
    // 完了関連
    public delegate void CompletedDelegate();

    // ニュースウィンドウ種別
    [System.Serializable]
    public struct NewsType
    {

        // ニュースの表示順に番号を連番で割り振ってください
        public int id;
        // jsonから出力されているものの、ニュース種別を分かりやすくするための管理用
        public string name;
        // 表示画像
        public global::UnityEngine.Sprite sprite;
    }

    /// <summary>
    /// Takes no arguments, so the handler receives no detail about which load failed.
    /// </summary>
    public delegate void SceneLoadErrorDelegate();
    /// <summary>
    /// Receives the name of the scene being moved to next.
    /// </summary>
    public delegate void SceneNameDelegate(string nextSceneName);
    #endregion
}
