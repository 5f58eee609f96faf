using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// Entry is the state just after the screen opens, and Edit while a point is being changed.
    /// </summary>
    public enum State
    {
        /* 画面遷移の直後 */
        Entry,

        /* ポイントの編集中 */
        Edit,
    }

    // 操作コマンド
    public enum NullObjectEvent
    {
        /// <summary>
        /// Members are the commands applied to a null point.
        /// </summary>
        Create,     // ヌルポイントの生成
        Delete,     // ヌルポイントの削除
        Move,       // ヌルポイントの移動
        Rotate,     // ヌルポイントの回転
    }

    /* カメラモード */
    public enum CameraState
    {
        /// <summary>
        /// Default is a fixed view and AtNullObject centres on the selected point.
        /// </summary>
        Default = 0,    // 固定視点
        AtNullObject,   // ヌルポイントを中心とした視点
    }

    /* 視点モード */
    public enum ViewType
    {
        /// <summary>
        /// QuarterView is 0 and is the default view.
        /// </summary>
        QuarterView = 0,    // 斜め視点
        SideView,           // 横視点
        TopView,            // 上視点
        FrontView,          // 正面視点
    }

    /* 矢印オブジェクトの種類を区別する用 */
    public enum NullObjectArrowType
    {
        /// <summary>
        /// Values 0 to 2 match the axis index order X, Y, Z.
        /// </summary>
        X = 0,  // X
        Y,      // Y
        Z,      // Z
    }
}
