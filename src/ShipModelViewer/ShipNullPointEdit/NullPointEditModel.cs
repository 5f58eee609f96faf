namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// ヌルポイント編集シーンのモデル
    /// </summary>
    public class NullPointEditModel
    {
        /// <summary>
        /// 編集データ
        /// </summary>
        public NullObjectTempraryAssetInfo TemporaryData { get; set; }
    }
}
