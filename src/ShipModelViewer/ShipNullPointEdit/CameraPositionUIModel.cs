namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// カメラ位置を動かす場合のUIのモデル
    /// </summary>
    public class CameraPositionUIModel
    {
        /// <summary>
        /// カメラに写る範囲に描画する物のタイプ
        /// </summary>
        public ViewType ViewType { get; set; } = default;
    }
}
