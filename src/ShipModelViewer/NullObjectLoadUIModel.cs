namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 座標ロードUIのデータ.
	/// </summary>
	public class NullObjectLoadUIModel
	{
		/// <summary>
		/// Model for the marker load UI. It keeps the NullObjectAssetInfo that was last set.
		/// </summary>
		public NullObjectLoadUIModel()
		{

		}

		/// <summary>
		/// ロードしたアセットインフォ.
		/// </summary>
		public NullObjectAssetInfo NullObjectAssetInfo { get; set; }
	}
}
