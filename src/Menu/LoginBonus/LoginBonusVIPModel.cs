/*
 * Collects the VIP reward rows and picks as Current the row whose rank equals the player's VIP
 * rank.
 */
using System.Linq;
using static VELBEVEX.Network.CommonHome;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusVIPModel
	{
		public int							VIPRank				{ get; private set; }
		public LoginBonusVIPItemModel[]		Ranks				{ get; private set; }
		public bool							IsGet
		{
			get { return VIPRank > 0; }
		}                   

		public LoginBonusVIPItemModel		Current				{ get; private set; }
		public LoginBonusVIPItemModel		Rank0Data			{ get; private set; }

		public LoginBonusVIPModel()
		{
			// The placeholder rows cover ranks 0 to 17, so rank 9 always finds Ranks[9].
			VIPRank				= 9;
			Ranks				= new LoginBonusVIPItemModel[18];
			for (var i = 0; i < Ranks.Length; i++)
			{
				Ranks[i]        = new LoginBonusVIPItemModel(i);
			}

			Current				= Ranks.FirstOrDefault(x => x.Rank == VIPRank);

		}

		public LoginBonusVIPModel(VipLoginBonusData[] datas)
		{
			VIPRank				= SingletonClass<GameModel>.Instance.PlayerModel.VipRank;
			Ranks				= datas.Select(x => new LoginBonusVIPItemModel(x)).ToArray();
			Current				= Ranks.FirstOrDefault(x => x.Rank == VIPRank);
			
			// When no row matches, such as rank 0 or a rank the server left out, Current becomes a
			// rank-0 placeholder, so this constructor never leaves it null.
			if (Current == null)
			{
				Current = new LoginBonusVIPItemModel(0);
			}
		}
	}
}
