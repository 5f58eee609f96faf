/*
 * Turns one stage entry of the daily stage list response into a read-only model with id, name,
 * state, difficulty, stamina cost, conditions, boss flag, enemy and rewards.
 */
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Text;
using Marine.Menu.Sally;
using Marine.Menu.Stage.Sea;
using UnityEngine;
using UnityEngine.Serialization;

namespace Marine.Menu.Daily
{
    public class DailyStageModel
    {
        public StageState State { get; private set; }
        
        public AreaDifficulty Difficulty { get; private set; }
        
        public int Id { get; private set; }
        
        public string Name { get; private set; }
        
        public bool[] IsQuotas { get; private set; }
        
        public int NeedStamina { get; private set; }
        
        public int RecommendedCapability { get; private set; }

        public int TimeType { get; private set; }
        
        public int WeatherType { get; private set; }
        
        public bool IsBoss { get; private set; }

        public SallyEnemyModel Enemy { get; private set; }

        private Dictionary<int, RewardModel> rewardModelList = new Dictionary<int, RewardModel>();

        public RewardModel[] RewardModel
        {
            // Builds a new array from the dictionary values on each access.
            get { return rewardModelList.Values.ToArray(); }
        }
        
        public bool IsCleared
        {
            // The state's underlying value must exceed 1, so states with the values 0 and 1 count
            // as not cleared.
            get { return State.GetHashCode() > 1; }
        }
        
        public DailyStageModel(VELBEVEX.Network.DailyStageList.ResponseBody.BasicData.StageData data)
        {
            Id = data.Id;
            Name = data.Name;
            // State and difficulty are cast straight from the raw integers, with no range check.
            State = (StageState) data.State;
            Difficulty = (AreaDifficulty)data.Difficulty;

            for (int i = 0; i < data.RewardList.Length; i++)
            {
                var reward = new RewardModel(data.RewardList[i]);
                // Rewards are keyed by their index in the response list.
                rewardModelList.Add(i,reward);
            }
            
            NeedStamina = data.NeedStamina;
            RecommendedCapability = data.RecommendedCapability;
            TimeType = data.TimeType;
            WeatherType = data.WeatherType;
            IsBoss = data.IsBoss;
            Enemy = new SallyEnemyModel(data.Enemy);
        }
    }
}
