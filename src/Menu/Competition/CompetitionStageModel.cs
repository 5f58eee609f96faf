/*
 * Stage data copied from the stage list response: id, name, difficulty, rewards, stamina cost,
 * recommended capability, expected contribution points, time and weather types, boss flag and
 * enemy.
 */
using System.Collections.Generic;
using System.Linq;
using Marine.Menu.Sally;
using Marine.Menu.Stage.Sea;

namespace Marine.Menu.Competition {
    public class CompetitionStageModel {
        private Dictionary<int, RewardModel> rewardModelList = new Dictionary<int, RewardModel>();

        public CompetitionStageModel(VELBEVEX.Network.CompetitionStageList.ResponseBody.BasicData.StageData data)
        {
            Id = data.Id;
            Name = data.Name;
            // Plain cast from the response's number; no range check is made.
            Difficulty = (AreaDifficulty)data.Difficulty;

            if (rewardModelList.Count > 0) { rewardModelList.Clear(); }
            for (int i = 0; i < data.RewardList.Length; i++)
            {
                var model = new RewardModel(data.RewardList[i]);
                // Rewards are keyed by their position in the response, 0 to n-1, not by any reward
                // id.
                rewardModelList.Add(i, model);
            }

            NeedStamina = data.NeedStamina;
            RecommendedCapability = data.RecommendedCapability;
            ExpectGetContributionPoint = data.ExpectGetContributionPoint;
            TimeType = data.TimeType;
            WeatherType = data.WeatherType;
            IsBoss = data.IsBoss;

            // The enemy model that SetBattleModel hands to the sortie model when this stage is
            // chosen for battle.
            Enemy = new SallyEnemyModel(data.Enemy);
        }

        public AreaDifficulty Difficulty { get; private set; }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public bool[] IsQuotas { get; private set; }

        public int NeedStamina { get; private set; }

        public int RecommendedCapability { get; private set; }

        public int ExpectGetContributionPoint { get; private set; }

        public int TimeType { get; private set; }

        public int WeatherType { get; private set; }

        public bool IsBoss { get; private set; }

        public SallyEnemyModel Enemy { get; private set; }

        public RewardModel[] RewardModel
        {
            // Builds a new array from the dictionary on every read, so callers cannot add or
            // remove stored rewards through it.
            get {
                return rewardModelList.Values.ToArray();
            }
        }
    }
}
