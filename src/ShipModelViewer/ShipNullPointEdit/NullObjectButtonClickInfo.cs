namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	/// <summary>
	/// ボタンがクリックされた情報.
	/// </summary>
	public class NullObjectButtonClickInfo
	{
		/// <summary>
		/// 押されたボタンのインデックス.
		/// </summary>
		public int ButtonIndex { get; private set; }

		/// <summary>
		/// 同じボタンが押されたかどうか.
		/// </summary>
		public bool IsSameClick { get; private set; }

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="currentIndex"></param>
		/// <param name="isSameClick"></param>
		public NullObjectButtonClickInfo(int currentIndex, bool isSameClick)
		{
			ButtonIndex = currentIndex;
			IsSameClick = isSameClick;
		}
	}
}
