/*
 * Turns one stage entry from the quest stage list response into a read-only model. The constructor
 * copies the fields, casts the numeric state, time and weather fields to enums, and builds the
 * enemy model. It stores every reward in a dictionary keyed by its position in the response list.
 * The reward properties filter that dictionary by reward type.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using static VELBEVEX.Network.QuestStageList.ResponseBody.BasicData;
using Marine.Menu.Sally;

namespace Marine.Menu.Stage.Area {

    /// <summary>
    /// エリアステージ情報
    /// </summary>
    public class AreaStageModel {

        public StageState State {
            get;
            private set;
        }

        public int Id {
            get;
            private set;
        }

        public string Name {
            get;
            private set;
        }

        public bool[] IsQuotas {
            get;
            private set;
        }

        public int NeedStamina {
            get;
            private set;
        }

        public int RecommendedCapability {
            get;
            private set;
        }

        public StageTimeType TimeType {
            get;
            private set;
        }

        public StageWeatherType WeatherType {
            get;
            private set;
        }

        /// <summary>
        /// ボスステージかどうか
        /// </summary>
        public bool IsBoss {
            get;
            private set;
        }

        /// <summary>
        /// 敵情報
        /// </summary>
        public SallyEnemyModel Enemy {
            get;
            private set;
        }

        //=============================引き出物などなど

        private RewardModel[] areaReward;
        public RewardModel[] AreaRewards {
            get {
                // Filtered on the first read and cached. The dictionary is filled only in the
                // constructor, so later reads return the same array.
                return areaReward = areaReward
                    ?? rewardModelList.Values.Where(l => l.RewardType == RewardType.Area).ToArray();
            }
        }

        public RewardModel ClearRankReward {
            get {
                // Yields null when no reward of this type exists. FirstClearReward below behaves
                // the same way.
                return rewardModelList.Values.FirstOrDefault(l => l.RewardType == RewardType.ClearRank);
            }
        }

        public RewardModel FirstClearReward {
            get {
                return rewardModelList.Values.FirstOrDefault(l => l.RewardType == RewardType.FirstClear);
            }
        }

        /// <summary>
        /// Keys are the reward positions 0 to length-1 in the response list, so duplicate keys
        /// cannot occur.
        /// </summary>
        private Dictionary<int, RewardModel> rewardModelList = new Dictionary<int, RewardModel>();

        public bool IsCleared {
            get {
                // GetHashCode on an enum returns its underlying integer. Any state whose value is
                // 2 or more counts as cleared, and value 1 does not.
                return State.GetHashCode() > 1;
            }
        }

        public AreaStageModel(StageData data) {
            Id = data.Id;
            Name = data.Name;
            State = (StageState)data.State;
            IsQuotas = data.IsQuotas;
            NeedStamina = data.NeedStamina;
            RecommendedCapability = data.RecommendedCapability;
            TimeType = (StageTimeType)data.TimeType;
            WeatherType = (StageWeatherType)data.WeatherType;
            IsBoss = data.IsBoss;
            Enemy = new SallyEnemyModel(data.Enemy);

            if (0 < rewardModelList.Count) {
                rewardModelList.Clear();
            }

            // An empty reward list leaves AreaRewards empty and ClearRankReward and
            // FirstClearReward null.
            for (int i = 0; i < data.RewardList.Length; i++) {
                var reward = new RewardModel(data.RewardList[i]);
                rewardModelList.Add(i, reward);
            }
        }
    }
}
