/*
 * Describes one blueprint that the factory can build, either a ship or a piece of equipment, along
 * with its build time and its two ways of finishing early. Each constructor fills either the ship
 * side (ShipMaster, Ship) or the parts side (PartsMaster, Parts), and leaves the other side null.
 * GetShortcutItem asks ItemManager what the player holds, and picks the ticket or the ingot as the
 * item to pay with. FactoryShipMasterModel and MaxRarityParam wrap the ship master data, and hold
 * the max-rarity details only when the server sends them.
 */
using UnityEngine;
using VELBEVEX.Text;
using System.Linq;
using VELBEVEX.Network;

namespace Marine.Menu.Factory
{
	/// <summary>
	/// 建造する設計図のデータ
	/// </summary>
	public class FactoryBlueprintModel
	{
		static int debugId = 0;

		public ItemModel Blueprint { get; private set; }

		/// <summary>
		/// 完成までの時間
		/// </summary>
		public int CompleteSeconds { get; private set; }

		/// <summary>
		/// 短縮支払い金額
		/// </summary>
		public int ShortcutIngot { get; private set; }

		/// <summary>
		/// 短縮チケットで完成する時のチケット
		/// </summary>
		public ItemModel ShortcutTicket { get; private set; }

		/// <summary>
		/// 建造できる船の情報
		/// </summary>
		public FactoryShipMasterModel ShipMaster { get; private set; }

		/// <summary>
		/// 建造できる船の情報
		/// </summary>
		public ShipModel Ship { get; private set; }

		/// <summary>
		/// 建造できる装備情報
		/// </summary>
		public PartsMasterModel PartsMaster { get; private set; }

		/// <summary>
		/// 建造できる装備の情報
		/// </summary>
		public PartsModel Parts { get; private set; }

		public FactoryBlueprintModel()
		{
			// The counter only goes up in this sample constructor; the constructors that take
			// server data leave it alone.
			FactoryBlueprintModel.debugId++;
			// Sample values for use without a server; Ship, PartsMaster and Parts stay null here.
			this.Blueprint = new ItemModel(ItemType.ShipBlueprint.GetHashCode(), 1, 10, null);
			this.ShipMaster = new FactoryShipMasterModel();
			this.CompleteSeconds = 10000;
			this.ShortcutIngot = 100;
			this.ShortcutTicket = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.TicketFactoryReady);
		}
		public FactoryBlueprintModel(FactoryShipList.ResponseBody.BasicData.MasterData.BlueprintData data)
		{
			// ShipMaster has to be built before Ship, and Ship before the icon lookup, because the
			// blueprint icon reads Ship.Rarity and Ship.Category.
			this.ShipMaster = new FactoryShipMasterModel(data.Ship);
			this.CompleteSeconds = data.CompleteSeconds;
			this.ShortcutIngot = data.ShortcutIngot;
			this.ShortcutTicket = new ItemModel(data.ShortcutTicket);
			this.Ship = new ShipModel(this.ShipMaster);

			this.Blueprint = new ItemModel(ItemType.ShipBlueprint.GetHashCode(), data.BlueprintId, data.BlueprintQuantity, null);
			this.Blueprint.SetItemIconData(ItemModel.GetBlueprintIconData(ItemType.ShipBlueprint.GetHashCode(), this.Ship.Rarity, this.Ship.Category));
		}
		public FactoryBlueprintModel(FactoryPartsList.ResponseBody.BasicData.MasterData.BlueprintData data)
		{
			// Parts blueprint: ShipMaster and Ship stay null, so callers tell the two kinds apart
			// by which side is set.
			this.CompleteSeconds = data.CompleteSeconds;
			this.ShortcutIngot = data.ShortcutIngot;
			this.ShortcutTicket = new ItemModel(data.ShortcutTicket);
			this.PartsMaster = new PartsMasterModel(data.Parts);
			this.Parts = new PartsModel(this.PartsMaster);

			this.Blueprint = new ItemModel(ItemType.PartsBlueprint.GetHashCode(), data.BlueprintId, data.BlueprintQuantity, null);
			// PartsMaster feeds Parts, and Parts supplies the rarity and category for the icon, so
			// this order must be kept.
			this.Blueprint.SetItemIconData(ItemModel.GetBlueprintIconData(ItemType.PartsBlueprint.GetHashCode(), this.Parts.Rarity, this.Parts.Category));
		}

		/// <summary>
		/// 設計図を即座に完成させる時に使用するアイテム、優先度ごとに返す
		/// </summary>
		/// <returns></returns>
		public ItemModel GetShortcutItem()
		{
			// Looks up how many of the required ticket the player holds, matched by its type and
			// id.
			ItemModel item = SingletonClass<ItemManager>.Instance.GetItemModel(this.ShortcutTicket.Type, this.ShortcutTicket.Id);
			// The ticket wins when the player holds enough. For example, if 1 ticket is needed and
			// 1 is held, the ticket is returned; if 0 are held, the ingot is used.
			if (item != null && item.Quantity >= this.ShortcutTicket.Quantity) {
				// Returns the required ticket and count, not the player's holding.
				return this.ShortcutTicket;
			}

			ItemModel ingot = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
			// Falls back to the ingot item with ShortcutIngot as its count, for example 100,
			// whether or not the player has that many.
			return new ItemModel(ingot, this.ShortcutIngot);
		}

	}

	/// <summary>
	/// 建造で作る船のデータ
	/// </summary>
	public class FactoryShipMasterModel : ShipMasterModel
	{
		public MaxRarityParam MaxRarityParam { get; private set; }

		public FactoryShipMasterModel() : base()
		{
		}
		public FactoryShipMasterModel(FactoryShipList.ResponseBody.BasicData.MasterData.BlueprintData.ShipData data) : base(data)
		{
			// The max-rarity data counts only when MaxCapability is positive; otherwise the
			// property is null, so readers must check for null.
			if (data.MaxRarityParam.MaxCapability > 0) {
				this.MaxRarityParam = new MaxRarityParam(data.MaxRarityParam);
			} else {
				this.MaxRarityParam = null;
			}
		}
	}

	public class MaxRarityParam
	{
		public int MaxCapability { get; private set; }
		public SkillModel FlagshipSkill { get; private set; }
		public SkillModel[] SkillList { get; private set; }

		public MaxRarityParam(FactoryShipList.ResponseBody.BasicData.MasterData.BlueprintData.ShipData.MaxRarityParamData data)
		{
			this.MaxCapability = data.MaxCapability;
			this.FlagshipSkill = new SkillModel(data.FlagshipSkillId);
			if (data.SkillList != null) {
				// When the server sends no skill list, SkillList stays null rather than becoming
				// an empty array.
				this.SkillList = data.SkillList.Select(x => new SkillModel(x.Id)).ToArray();
			}
		}
	}
}
