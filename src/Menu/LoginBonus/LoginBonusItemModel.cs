/*
 * Wraps an ItemModel for a login bonus reward. For ship, crew and parts rewards it also attaches
 * the matching ship, crew or parts model, built from one of several server payload types. The four
 * bonus-item payload constructors build that sub-model, but the ItemData overload does not. IsItem
 * marks rewards of any other type. The get popup reads Type and these fields to choose between a
 * middle icon and a plain item icon.
 */
namespace Marine.Menu.LoginBonus
{
	public class LoginBonusItemModel : ItemModel
	{
		/// <summary>
		/// Only the field that matches Type is filled by the payload constructors. The other two
		/// stay null because the fields have no initializer.
		/// </summary>
		public ShipModel			ship;
		public CrewModel			crew;
		public PartsModel			parts;
		/// <summary>
		/// Placeholder reward for dummy data: all three sub-models exist but are empty, and IsItem
		/// is set true without looking at Type.
		/// </summary>
		public LoginBonusItemModel()
		{
			ship = new ShipModel();
			crew = new CrewModel();
			parts = new PartsModel();
			IsItem = true;
		}
		/// <summary>
		/// This overload never builds a ship, crew or parts model, so those fields stay null for
		/// such types and GetItemName falls back to the item's own Name.
		/// </summary>
		public LoginBonusItemModel(VELBEVEX.Network.Common.ItemData data) : base(data)
		{
			// IsItem starts false and only the default branch sets it back to true, so it ends up
			// false for exactly the ship, crew and parts types.
			IsItem = false;
			switch ((ItemType)Type)
			{
			case ItemType.Ship:
				break;
			case ItemType.Crew:
				break;
			case ItemType.Parts:
				break;
			default:
				IsItem = true;
				break;
			}
		}
		/// <summary>
		/// Builds the ship, crew or parts model from the payload's matching info block, which must
		/// be non-null for that type. The info blocks for other types are not read.
		/// </summary>
		public LoginBonusItemModel(VELBEVEX.Network.CommonHome.TotalLoginBonusData.NextBonusItemData data) : base(data)
		{
			IsItem = false;
			switch ((ItemType)Type)
			{
			case ItemType.Ship:
				ship = new ShipModel(new ShipMasterModel(data.ShipInfo));
				CheckData(data.ShipInfo.MasterId, data.ShipInfo);
				break;
			case ItemType.Crew:
				crew = new CrewModel(new CrewMasterModel(data.CrewInfo));
				CheckData(data.CrewInfo.MasterId, data.CrewInfo);
				break;
			case ItemType.Parts:
				parts = new PartsModel(new PartsMasterModel(data.PartsInfo));
				CheckData(data.PartsInfo.MasterId, data.PartsInfo);
				break;
			default:
				IsItem = true;
				break;
			}
		}
		/// <summary>
		/// Same mapping, for the current reward of an event bonus.
		/// </summary>
		public LoginBonusItemModel(VELBEVEX.Network.CommonHome.EventLoginBonusData.GetInfoData.BonusItemData data) : base(data)
		{
			IsItem = false;
			switch ((ItemType)Type)
			{
			case ItemType.Ship:
				ship = new ShipModel(new ShipMasterModel(data.ShipInfo));
				CheckData(data.ShipInfo.MasterId, data.ShipInfo);
				break;
			case ItemType.Crew:
				crew = new CrewModel(new CrewMasterModel(data.CrewInfo));
				CheckData(data.CrewInfo.MasterId, data.CrewInfo);
				break;
			case ItemType.Parts:
				parts = new PartsModel(new PartsMasterModel(data.PartsInfo));
				CheckData(data.PartsInfo.MasterId, data.PartsInfo);
				break;
			default:
				IsItem = true;
				break;
			}
		}
		/// <summary>
		/// Same mapping, for the next reward of an event bonus.
		/// </summary>
		public LoginBonusItemModel(VELBEVEX.Network.CommonHome.EventLoginBonusData.GetInfoData.NextBonusItemData data) : base(data)
		{
			IsItem = false;
			switch ((ItemType)Type)
			{
			case ItemType.Ship:
				ship = new ShipModel(new ShipMasterModel(data.ShipInfo));
				CheckData(data.ShipInfo.MasterId, data.ShipInfo);
				break;
			case ItemType.Crew:
				crew = new CrewModel(new CrewMasterModel(data.CrewInfo));
				CheckData(data.CrewInfo.MasterId, data.CrewInfo);
				break;
			case ItemType.Parts:
				parts = new PartsModel(new PartsMasterModel(data.PartsInfo));
				CheckData(data.PartsInfo.MasterId, data.PartsInfo);
				break;
			default:
				IsItem = true;
				break;
			}
		}
		/// <summary>
		/// Same mapping, for the next reward of a normal bonus.
		/// </summary>
		public LoginBonusItemModel(VELBEVEX.Network.CommonHome.NormalLoginBonusData.GetInfoData.NextBonusItemData data) : base(data)
		{
			IsItem = false;
			switch ((ItemType)Type)
			{
			case ItemType.Ship:
				ship = new ShipModel(new ShipMasterModel(data.ShipInfo));
				CheckData(data.ShipInfo.MasterId, data.ShipInfo);
				break;
			case ItemType.Crew:
				crew = new CrewModel(new CrewMasterModel(data.CrewInfo));
				CheckData(data.CrewInfo.MasterId, data.CrewInfo);
				break;
			case ItemType.Parts:
				parts = new PartsModel(new PartsMasterModel(data.PartsInfo));
				CheckData(data.PartsInfo.MasterId, data.PartsInfo);
				break;
			default:
				IsItem = true;
				break;
			}
		}
		/// <summary>
		/// Same mapping, for the current reward of a normal bonus.
		/// </summary>
		public LoginBonusItemModel(VELBEVEX.Network.CommonHome.NormalLoginBonusData.GetInfoData.BonusItemData data) : base(data)
		{
			IsItem = false;
			switch ((ItemType)Type)
			{
			case ItemType.Ship:
				ship = new ShipModel(new ShipMasterModel(data.ShipInfo));
				CheckData(data.ShipInfo.MasterId, data.ShipInfo);
				break;
			case ItemType.Crew:
				crew = new CrewModel(new CrewMasterModel(data.CrewInfo));
				CheckData(data.CrewInfo.MasterId, data.CrewInfo);
				break;
			case ItemType.Parts:
				parts = new PartsModel(new PartsMasterModel(data.PartsInfo));
				CheckData(data.PartsInfo.MasterId, data.PartsInfo);
				break;
			default:
				IsItem = true;
				break;
			}
		}
		public bool IsItem { get; private set; }
		/// <summary>
		/// Ship, crew and parts rewards take their name from the sub-model when the matching field
		/// has been built; otherwise, and for other types, the item's own Name is used.
		/// </summary>
		public string GetItemName()
		{
			switch ((ItemType)Type)
			{
				case ItemType.Ship	:	return ship != null ? ship.Name : Name;
				case ItemType.Crew	:	return crew != null ? crew.Name : Name;
				case ItemType.Parts	:	return parts != null ? parts.Name : Name;
			}

			return Name;
		}

		private void CheckData(int data, object obj)
		{
		}
	}
}
