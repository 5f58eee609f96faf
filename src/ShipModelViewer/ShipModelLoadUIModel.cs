using Marine.Battle.Model;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 艦モデルロードのUIのデータ.
	/// </summary>
	public class ShipModelLoadUIModel
	{
		public ShipModelLoadUIModel()
		{
		}

		/// <summary>
		/// 戦艦クラス.
		/// </summary>
		public BattleShipModel BattleShipModel { get; set; }
	}
}
