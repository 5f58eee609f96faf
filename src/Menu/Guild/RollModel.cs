/*
 * Pairs a roll count with the items it yields. It is built either from a guild's roll table entry
 * or from a roll result, and both constructors fill the same two properties.
 */
using static VELBEVEX.Network.Common;
using System.Linq;

namespace Marine.Menu.Guild
{
	public class RollModel
	{
		public int RollCount
		{
			get;
			private set;
		}

		public ItemModel[] GetItemList
		{
			get;
			private set;
		}

		public RollModel(VELBEVEX.Network.Guild.ResponseBody.BasicData.GuildData.RollItemData data)
		{
			this.RollCount = data.RollCount;
			this.GetItemList = (from x in data.ItemList
			select new ItemModel(x)).ToArray<ItemModel>();
		}

		public RollModel(VELBEVEX.Network.GuildRoll.ResponseBody.BasicData.RollRewardData data)
		{
			this.RollCount = data.RollCount;
			this.GetItemList = (from x in data.RewardList
			select new ItemModel(x)).ToArray<ItemModel>();
		}
	}
}
