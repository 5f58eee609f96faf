namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// NullPointEditModel
    /// </summary>
    public class NullPointEditModel
    {
        /// <summary>
        /// Working copy of the ship's null object info; edits land here and reach SharedData only
        /// when Save runs.
        /// </summary>
        public NullObjectTempraryAssetInfo TemporaryData { get; set; }
    }
}
