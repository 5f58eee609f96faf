/*
 * Holds one ship's collection entry: whether the player owns it, its status at maximum rarity and
 * level, and its description. It is built either from server response data or from fixed values.
 */
namespace Marine.Menu.Collection
{
	public class CollectionShipModel : ShipMasterModel
	{
		public CollectionShipModel(VELBEVEX.Network.CollectionShipList.ResponseBody.BasicData.ShipMasterData data) : base(data)
		{
			this.IsPossession = data.IsPossession;
			this.MaxStatus = new StatusModel(data.MaxStatus);
			this.Description = data.Description;
		}

		/// <summary>
		/// With no server data, the entry is marked as owned, gets a StatusModel built from 1 and a
		/// fixed description text.
		/// </summary>
		public CollectionShipModel() : base()
		{
			this.IsPossession = true;
			this.MaxStatus = new StatusModel(1);
			this.Description = "列伝";
		}

		/// <summary>
		/// キャラクター入手済みか
		/// </summary>
		public bool IsPossession { get; private set; }

		/// <summary>
		/// 最大レア度、最大レベル時のステータス
		/// </summary>
		public StatusModel MaxStatus { get; private set; }

		/// <summary>
		/// キャラクターの説明文
		/// </summary>
		public string Description { get; private set; }
	}
}
