namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// ヌルポイント編集シーンのモデル
    /// </summary>
    public class NullPointEditModel
    {
        /// <summary>
        /// 編集データ
        /// Working copy of the ship's null object info; edits land here and reach SharedData only
        /// when Save runs.
        /// </summary>
        public NullObjectTempraryAssetInfo TemporaryData { get; set; }
    }
}
