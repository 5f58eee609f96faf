/*
 * Builds one battle result object from each battle mode's network result payload and records which
 * mode produced it. Quest, Tree and Daily results fill the reward list, wrapping each reward in a
 * reward model that also carries a reward type. PvP results fill the ranking fields, and
 * Competition results fill the contribution fields. Fields that belong to other modes keep their
 * default values. Each constructor that takes data wraps its single ManualData in a one-element
 * array, and read-only properties expose the values afterwards.
 */
using System.Collections.Generic;
using static VELBEVEX.Network.Common;

namespace Marine.Battle
{
    public class BattleResultModel
    {
        private BattleModel.BattleType battleType;
        /// <summary>
        /// This public field and the RewardList property return the same list instance, so a change
        /// made through either one is seen through both. The list stays empty for PvP and
        /// Competition results.
        /// </summary>
        public List<BattleResultRewardModel> rewardList = new List<BattleResultRewardModel>();
        private int pvpGetRankingPoint;
        private int pvpBonusRankingPoint;
        private int pvpConsecutiveWinCount;
        private int competitionGetContributionPoint;
        private int competitionBattleEvaluationPoint;
        private int competitionBonusContributionPoint;
        private int competitionTotalContributionPoint;
        public ManualData[] manualDataArray;

        public BattleModel.BattleType BattleType
        {
            get { return battleType; }
        }

        /// <summary>
        /// Each Quest reward's own RewardType is carried into its reward model.
        /// </summary>
        public BattleResultModel(VELBEVEX.Network.BattleQuestResult.ResponseBody.BasicData.ResultData data, ManualData manual)
        {
            battleType = BattleModel.BattleType.Quest;
            foreach (VELBEVEX.Network.BattleQuestResult.ResponseBody.BasicData.ResultData.RewardData reward in data.RewardList)
            {
                rewardList.Add(new BattleResultRewardModel(reward));
            }
            manualDataArray = new ManualData[] { manual };
        }
        public BattleResultModel(VELBEVEX.Network.BattleTreeResult.ResponseBody.BasicData.ResultData data, ManualData manual)
        {
            battleType = BattleModel.BattleType.Tree;
            foreach (VELBEVEX.Network.BattleTreeResult.ResponseBody.BasicData.ResultData.RewardData reward in data.RewardList)
            {
                rewardList.Add(new BattleResultRewardModel(reward));
            }
            manualDataArray = new ManualData[] { manual };
        }
        public BattleResultModel(VELBEVEX.Network.BattleDailyResult.ResponseBody.BasicData.ResultData data, ManualData manual)
        {
            battleType = BattleModel.BattleType.Daily;
            // Daily rewards arrive as plain ItemData with no reward type, so the ItemData
            // constructor of the reward model gives each of them type 1.
            foreach (ItemData reward in data.RewardList)
            {
                rewardList.Add(new BattleResultRewardModel(reward));
            }
            manualDataArray = new ManualData[] { manual };
        }
        public BattleResultModel(VELBEVEX.Network.BattlePvpResult.ResponseBody.BasicData.ResultData data, ManualData manual)
        {
            battleType = BattleModel.BattleType.PvP;
            // PvP results add no rewards; only the ranking points and the win streak are copied.
            pvpGetRankingPoint = data.GetRankingPoint;
            pvpBonusRankingPoint = data.BonusRankingPoint;
            pvpConsecutiveWinCount = data.ConsecutiveWinCount;
            manualDataArray = new ManualData[] { manual };
        }

        public BattleResultModel(VELBEVEX.Network.BattleCompetitionResult.ResponseBody.BasicData.ResultData data, int battleEvaluation, ManualData manual)
        {
            battleType = BattleModel.BattleType.Competition;
            competitionBattleEvaluationPoint = data.BattleEvaluationPoint;
            competitionBonusContributionPoint = data.BonusContributionPoint;
            // Get point is derived here rather than read from the server: evaluation 300 plus
            // bonus 50 gives 350. The total is taken from the server as sent and is not
            // recomputed.
            competitionGetContributionPoint = competitionBattleEvaluationPoint + competitionBonusContributionPoint;
            competitionTotalContributionPoint = data.TotalContributionPoint;
            manualDataArray = new ManualData[] { manual };
        }

        /// <summary>
        /// Fills every PvP and Competition field with fixed numbers. battleType keeps its enum
        /// default, the reward list is empty and manualDataArray stays null.
        /// </summary>
        public BattleResultModel()
        {
            pvpGetRankingPoint = 567;
            pvpBonusRankingPoint = 126;
            pvpConsecutiveWinCount = 12;
            competitionGetContributionPoint = 1234567;
            competitionBattleEvaluationPoint = 123456;
            competitionBonusContributionPoint = 246802;
            competitionTotalContributionPoint = 123456789;
        }

        public int PvpGetRankingPoint
        {
            get { return pvpGetRankingPoint; }
        }

        public int PvpBonusRankingPoint
        {
            get { return pvpBonusRankingPoint; }
        }

        public int PvpConsecutiveWinCount
        {
            get { return pvpConsecutiveWinCount; }
        }

        public int CompetitionGetContributionPoint
        {
            get { return competitionGetContributionPoint; }
        }

        public int CompetitionBattleEvaluationPoint
        {
            get { return competitionBattleEvaluationPoint; }
        }

        public int CompetitionBonusContributionPoint
        {
            get { return competitionBonusContributionPoint; }
        }

        public int CompetitionTotalContributionPoint
        {
            get { return competitionTotalContributionPoint; }
        }

        public List<BattleResultRewardModel> RewardList
        {
            get { return rewardList; }
        }

        public ManualData[] ManualDataArray
        {
            get { return manualDataArray; }
        }
    }

    /// <summary>
    /// An item model plus a reward type, read from the Quest or Tree payload, or fixed at 1 for
    /// ItemData.
    /// </summary>
    public class BattleResultRewardModel : ItemModel
    {
        private int rewardType;
        public BattleResultRewardModel(VELBEVEX.Network.BattleQuestResult.ResponseBody.BasicData.ResultData.RewardData data)
            : base(data)
        {
            rewardType = data.RewardType;
        }
        public BattleResultRewardModel(VELBEVEX.Network.BattleTreeResult.ResponseBody.BasicData.ResultData.RewardData data)
            : base(data)
        {
            rewardType = data.RewardType;
        }
        public BattleResultRewardModel(ItemData data)
            : base(data)
        {
            rewardType = 1;
        }
        /// <summary>
        /// Leaves rewardType at 0. The base call takes the amount before the name, which is the
        /// reverse of this constructor's parameter order.
        /// </summary>
        public BattleResultRewardModel(int itemType, int itemId, string itemName, int amount)
            : base(itemType, itemId, amount, itemName)
        {
        }
        public int RewardType
        {
            get { return rewardType; }
        }
    }
}
