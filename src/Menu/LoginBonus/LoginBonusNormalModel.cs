/*
 * Describes the monthly normal login bonus: the month's reward list, the current and next rewards,
 * the next month's rewards and the attached total-days bonus. The parameterless constructor builds
 * fixed placeholder data. The other constructor maps a server payload and fills rewards only when
 * that payload carries a non-zero bonus id.
 */
using static VELBEVEX.Network.CommonHome;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusNormalModel
	{
		public int						BonusId				{ get; private set; }
		public int						Month				{ get; private set; }
		public ItemModel[]				BonusList			{ get; private set; }
		public ItemModel[]				NextItems			{ get; private set; }
		public LoginBonusTotalModel		TotalLoginBonus		{ get; private set; }
		public int						NextMonth			{ get; private set; }
		public bool						IsGet				{ get; private set; }	//ログインボーナスを取得できるかどうか
		public LoginBonusItemModel		CurrentItem			{ get; private set; }
		public LoginBonusItemModel		NextItem			{ get; private set; }
		public bool						IsChange			{ get; private set; }
		
		public LoginBonusNormalModel()
		{
			BonusId				= 10;
			Month				= 12;

			BonusList			= new ItemModel[30];
			for (var i = 0; i < BonusList.Length; i++)
			{
				BonusList[i] = new ItemModel(1, 1, 10, null); 
			}
			
			NextMonth			= 1;

			NextItems			= new ItemModel[20];
			for (var i = 0; i < NextItems.Length; i++)
			{
				NextItems[i] = new ItemModel(1, 1, 10, null); 
			}
			
			TotalLoginBonus = new LoginBonusTotalModel();

			IsGet				= true;
			CurrentItem			= IsGet ? new LoginBonusItemModel() : null;
			NextItem			= IsGet ? new LoginBonusItemModel() : null;
	 
			IsChange			= NextMonth != 0;
		}

		public LoginBonusNormalModel(NormalLoginBonusData data)
		{
			Month				= data.Month;
			BonusList			= ItemManager.CreateItemArray(data.BonusList);

			// Without get info, or with bonus id 0, NextItems stays null and IsChange stays false,
			// because only this branch sets them.
			if (data.GetInfo != null && data.GetInfo.BonusId != 0)
			{
				BonusId			= data.GetInfo.BonusId;
				
				// An item with id 0 counts as absent, which leaves CurrentItem null and IsGet
				// false.
				if(data.GetInfo.BonusItem	!= null && data.GetInfo.BonusItem.Id	!= 0) CurrentItem	= new LoginBonusItemModel(data.GetInfo.BonusItem);
				if(data.GetInfo.NextBonusItem	!= null && data.GetInfo.NextBonusItem.Id	!= 0) NextItem	= new LoginBonusItemModel(data.GetInfo.NextBonusItem);
				
				NextItems		= ItemManager.CreateItemArray(data.GetInfo.NextBonusList);
				IsChange		= NextItems.Length > 0;
			}
			else
			{
				BonusId			= 0;
				CurrentItem		= null;
				NextItem		= null;
			}

			// A total day count of 0 leaves TotalLoginBonus null.
			if (data != null && data.TotalLoginBonus.TotalLoginDays != 0)
			{
				TotalLoginBonus	= new LoginBonusTotalModel(data.TotalLoginBonus);
			}
			else
			{
				TotalLoginBonus	= null;
			}
				
			IsGet				= CurrentItem != null;

			NextMonth			= Month + 1;

			// Wraps December to January: Month 12 gives 13, which becomes 1.
			if (NextMonth > 12) NextMonth = 1;
		}
	}
}
