/*
 * Result of one competition stage, with read-only properties: id, stage name, start and end times,
 * destroy flag, contribution points, destroy rewards and total contribution reward. One
 * constructor copies response data; the parameterless one fills fixed values.
 */
using VELBEVEX.Network;

namespace Marine.Menu.Competition {
    public class CompetitionResultModel {
        public CompetitionResultModel(VELBEVEX.Network.Home.ResponseBody.BasicData.CompetitionResultData data)
        {
            Id = data.Id;
            StageName = data.StageName;
            StartTime = data.StartTime;
            EndTime = data.EndTime;
            IsDestroy = data.IsDestroy;
            ContributionPoint = data.ContributionPoint;
            // One ItemModel per reward entry, in the same order; an empty list gives an empty
            // array.
            DestroyRewardList = new ItemModel[data.DestroyRewardList.Length];
            for (int i = 0; i < DestroyRewardList.Length; i++)
            {
                var model = new ItemModel(data.DestroyRewardList[i]);
                DestroyRewardList[i] = model;
            }
            TotalContributionReward = new ItemModel(data.TotalContributionReward);
        }

        /// <summary>
        /// Builds a result without response data: fixed field values, three ItemModels made with
        /// their parameterless constructor, and the money item from ItemManager as the total
        /// reward.
        /// </summary>
        public CompetitionResultModel()
        {
            Id = 1;
            StageName = "ステージ名";
            StartTime = 10000000;
            EndTime = 12000000;
            IsDestroy = true;
            ContributionPoint = 200;
            DestroyRewardList = new ItemModel[3];
            for (int i = 0; i < DestroyRewardList.Length; i++)
            {
                var model = new ItemModel();
                DestroyRewardList[i] = model;
            }

            TotalContributionReward = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyMoney);
        }

        public int Id { get; private set; }

        public string StageName { get; private set; }

        public long StartTime { get; private set; }

        public long EndTime { get; private set; }

        public bool IsDestroy { get; private set; }

        public int ContributionPoint { get; private set; }

        public ItemModel[] DestroyRewardList { get; private set; }

        public ItemModel TotalContributionReward { get; private set; }
    }
}
