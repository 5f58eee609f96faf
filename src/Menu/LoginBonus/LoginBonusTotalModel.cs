/*
 * Describes the total-login-days bonus: the running day count, the reward at the next milestone
 * and, when present, the reward after it. The parameterless constructor fills placeholder values.
 */
using static VELBEVEX.Network.CommonHome;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusTotalModel
	{
		public int								TotalLoginDays		{ get; private set; }
		public int								GetBonusDays		{ get; private set; }
		public LoginBonusItemModel				Item				{ get; private set; }
		public int								NextBonusDays		{ get; private set; }
		public LoginBonusItemModel				NextItem			{ get; private set; }
		public bool								IsGetBonus			{ get; private set; }
		public bool								IsChange			{ get; private set; }
				
		public LoginBonusTotalModel()
		{
			TotalLoginDays		= 777;
			GetBonusDays		= 0;
			Item				= new LoginBonusItemModel();
			NextBonusDays		= 100;
			NextItem			= new LoginBonusItemModel();
				
			IsGetBonus			= GetBonusDays == 0;
			IsChange			= NextBonusDays != 0;
		}
		
		public LoginBonusTotalModel(TotalLoginBonusData data)
		{
			TotalLoginDays		= data.TotalLoginDays;
			// GetBonusDays takes the payload's NextBonusDays, and IsGetBonus below is true exactly
			// when that value is 0.
			GetBonusDays		= data.NextBonusDays;

			Item				= new LoginBonusItemModel(data.NextBonusItem);

			if (data.GetInfo != null && data.GetInfo.NextBonusDays != 0)
			{
				NextBonusDays		= data.GetInfo.NextBonusDays;
				NextItem			= new LoginBonusItemModel(data.GetInfo.NextBonusItem);
			}
			else
			{
				NextBonusDays		= 0;
				NextItem			= null;
			}

			IsGetBonus			= GetBonusDays == 0;
			// IsChange needs both a following reward and GetBonusDays of 0. A zero
			// GetInfo.NextBonusDays leaves NextItem null, so IsChange is false.
			IsChange			= (NextItem != null) && (GetBonusDays == 0);
		}
	}
}
