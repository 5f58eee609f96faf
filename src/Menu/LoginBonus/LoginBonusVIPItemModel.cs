/*
 * Holds one VIP rank's reward list and icon id. Besides the server-mapped form, two constructors
 * build placeholders. One makes four entries. The other takes a rank and makes two entries with
 * icon id 0; LoginBonusVIPModel uses it when the player's rank has no row.
 */
using static VELBEVEX.Network.CommonHome;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusVIPItemModel
	{
		public int						Rank				{ get; private set; }
		public int						IconId				{ get; private set; }
		public ItemModel[]				BonusList			{ get; private set; }
		public LoginBonusVIPItemModel()
		{
			Rank				= 1;
			IconId				= 2;
			BonusList			= new ItemModel[4];
			for (var i = 0; i < BonusList.Length; i++)
			{
				BonusList[i] = new ItemModel(1, 1, 100, null); 
			}
		}

		public LoginBonusVIPItemModel(int rank)
		{
			Rank				= rank;
			IconId				= 0;
			BonusList			= new[]{
										new ItemModel(1, 1, 50, null)
									  , new ItemModel(1, 1, 50, null)
			};
		}
		
		public LoginBonusVIPItemModel(VipLoginBonusData data)
		{
			Rank				= data.Rank;
			IconId				= data.IconId;
			BonusList			= ItemManager.CreateItemArray(data.BonusList);
		}
	}
}
