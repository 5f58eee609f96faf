/*
 * One stage of a tree part as sent by the server: its name, state, stamina cost, challenge counts,
 * time and weather values, boss flag, and the enemy wrapped for the sally screen. It also holds a
 * reward list that the reward properties split by RewardType.
 */
using System.Collections.Generic;
using System.Linq;
using Marine.Menu.Sally;

namespace Marine.Menu.Tree
{
    public class TreeStageModel
    {
        /// <summary>
        /// Cache for AreaRewards, built on first read.
        /// </summary>
        private RewardModel[] areaReward;

        private List<RewardModel> rewardModelList = new List<RewardModel>();

        public TreeStageModel(VELBEVEX.Network.TreeStageList.ResponseBody.BasicData.StageData data)
        {
            StageId = data.Id;
            StageName = data.Name;
            State = (StageState)data.State;
            IsQuotas = data.IsQuotas;
            // Rewards are wrapped in server order, so ClearRankReward and FirstClearReward return
            // the first reward of their type in that order.
            foreach (VELBEVEX.Network.TreeStageList.ResponseBody.BasicData.StageData.RewardData rewardData in data.RewardList)
            {
                rewardModelList.Add(new RewardModel(rewardData));
            }
            NeedStamina = data.NeedStamina;
            RecommendedCapability = data.RecommendedCapability;
            RestChallengeCount = data.RestChallengeCount;
            MaxChallengeCount = data.MaxChallengeCount;
            TimeType = data.TimeType;
            WeatherType = data.WeatherType;
            IsBoss = data.IsBoss;
            Enemy = new SallyEnemyModel(data.Enemy);
        }

        public int StageId { get; private set; }

        public string StageName { get; private set; }

        public StageState State { get; private set; }

        public bool[] IsQuotas { get; private set; }

        public int NeedStamina { get; private set; }

        public int RecommendedCapability { get; private set; }

        public int RestChallengeCount { get; private set; }

        public int MaxChallengeCount { get; private set; }

        public int TimeType { get; private set; }

        public int WeatherType { get; private set; }

        public bool IsBoss { get; private set; }

        public SallyEnemyModel Enemy { get; private set; }

        /// <summary>
        /// Returns every area reward as an array, computed on the first read and reused. The list
        /// is filled only in the constructor, so the cached array keeps matching it.
        /// </summary>
        public RewardModel[] AreaRewards
        {
            get
            {
                if (areaReward == null)
                {
                    areaReward = rewardModelList.Where(l => l.RewardType == RewardType.Area).ToArray();
                }
                return areaReward;
            }
        }

        public RewardModel ClearRankReward
        {
            get { return rewardModelList.FirstOrDefault(l => l.RewardType == RewardType.ClearRank); }
        }

        public RewardModel FirstClearReward
        {
            get { return rewardModelList.FirstOrDefault(l => l.RewardType == RewardType.FirstClear); }
        }

        /// <summary>
        /// Example: RestChallengeCount 0 gives false and 3 gives true; MaxChallengeCount plays no
        /// part.
        /// </summary>
        public bool CanChallenge
        {
            get { return RestChallengeCount > 0; }
        }
    }
}
