/*
 * Converts the reward list of a continuous-play result into ItemModel objects. The two
 * constructors do the same work for the quest response and the daily response.
 */
using System.Collections.Generic;
using UniRx;

namespace Marine.Menu.Sally.Consecutive
{
	public class ConsecutiveResultModel
	{
		public ConsecutiveResultModel( VELBEVEX.Network.QuestContinuousPlay.ResponseBody.BasicData.ResultData data )
		{
			rewardList.Clear();
			foreach( VELBEVEX.Network.Common.ItemData item in data.RewardList ) {
				rewardList.Add(new ItemModel( item ) );
			}
		}
		public ConsecutiveResultModel( VELBEVEX.Network.DailyContinuousPlay.ResponseBody.BasicData.ResultData data )
		{
			rewardList.Clear();
			foreach( VELBEVEX.Network.Common.ItemData item in data.RewardList ) {
				rewardList.Add( new ItemModel( item ) );
			}
		}

		/// <summary>
		/// The field initializer runs before either constructor body, so the list already exists
		/// when the constructor fills it. A constructor call yields one entry per reward item.
		/// </summary>
		private List<ItemModel> rewardList = new List<ItemModel>();
		
		public List<ItemModel> RewardList { get { return rewardList; } }

	}
}
