/*
 * Turns one result entry of a patrol-completed response into a result type and a list of item
 * models, one per reward item, in the response's order. RewardList returns the internal list
 * itself, so a caller that changes it changes the model.
 */
using System.Collections.Generic;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;

namespace Marine.Menu.Home.Port.Expedition.Reward
{
	public class ExpeditionResultModel
	{
        private ExpeditionResultType resultType;

        private List<ItemModel> rewardList = new List<ItemModel>();
		
		public ExpeditionResultModel(ExpeditionPatrolCompleted.ResponseBody.BasicData.ExpeditionData.ResultData data)
		{
			resultType = (ExpeditionResultType)data.Type;
			rewardList.Clear();
			foreach (ItemData itemData in data.RewardList)
			{
				rewardList.Add(new ItemModel(itemData));
			}
		}

		public ExpeditionResultType ResultType
		{
			get { return resultType; }
		}

		public List<ItemModel> RewardList
		{
			get { return rewardList; }
		}
	}
}
