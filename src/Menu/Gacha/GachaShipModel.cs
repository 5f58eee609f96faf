/*
 * Wraps a ship won from a gacha as a ShipModel, with a flag for whether it is new to the player.
 * Each play response type has its own public constructor that builds a ShipMasterModel from the
 * response entry and chains to the private one.
 */
using static VELBEVEX.Network.Common;

namespace Marine.Menu.Gacha
{
	/// <summary>
	/// ガチャ艦船情報モデル
	/// </summary>
	public class GachaShipModel : ShipModel
	{
		/// <summary>
		/// Builds the ship from an empty master and marks it new; GachaModel's local data fills its
		/// ten ship slots this way.
		/// </summary>
		public GachaShipModel()
			: this(new ShipMasterModel())
		{
			// コンストラクタ
			this.IsNew = true;
		}

		public GachaShipModel(VELBEVEX.Network.GachaRarePlay.ResponseBody.BasicData.GetShipMasterData data)
			: this(new ShipMasterModel(data))
		{
			// IsNew is copied from the server entry after the shared master has been set up.
			this.IsNew = data.IsNew;
		}

		public GachaShipModel(VELBEVEX.Network.GachaEventPlay.ResponseBody.BasicData.GetShipMasterData data)
			: this(new ShipMasterModel(data))
		{
			this.IsNew = data.IsNew;
		}

		public GachaShipModel(VELBEVEX.Network.GachaTicketPlay.ResponseBody.BasicData.GetShipMasterData data)
			: this(new ShipMasterModel(data))
		{
			this.IsNew = data.IsNew;
		}

		public GachaShipModel(VELBEVEX.Network.GachaPointPlay.ResponseBody.BasicData.GetShipMasterData data)
			: this(new ShipMasterModel(data))
		{
			this.IsNew = data.IsNew;
		}

        public GachaShipModel(VELBEVEX.Network.TutorialGachaPlay.ResponseBody.BasicData.GetShipMasterData data)
            : this(new ShipMasterModel(data))
        {
            this.IsNew = data.IsNew;
        }

        /// <summary>
        /// The ship and Master share the one master model built by the public constructors.
        /// </summary>
        private GachaShipModel(ShipMasterModel master)
            : base(master)
        {
            // Kept here so callers can reach the exact master instance the base class was built
            // with.
            this.Master = master;
        }


        /// <summary>
        /// 艦船マスター情報
        /// </summary>
        public ShipMasterModel Master { get; private set; }

		/// <summary>
		/// Set once at construction and true for every instance built without response data.
		/// </summary>
		public bool IsNew { get; private set; }
	}
}
