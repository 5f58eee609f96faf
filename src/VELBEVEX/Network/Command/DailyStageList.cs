/*
 * Fetches the stage list for one daily id. It exposes the player's consecutive count, consecutive
 * VIP rank, tickets and stamina, along with each stage's state, rewards, stamina cost, conditions
 * and enemy lineup. The constructor sets the API name and the single daily_id parameter.
 * SetResponseBody parses the whole reply with JsonUtility and keeps both the base response and its
 * typed data. Every value is set when the JSON is parsed and is read-only afterwards.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///海軍演習ステージ一覧取得
    ///<summary>
    public class DailyStageList : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the other constructor with a daily id of 0.
        /// </summary>
        public DailyStageList()
            : this(0)
        {
        }

        public DailyStageList(int dailyId)
        {
            this.ApiName = "daily_stage_list";
            this.Request = new RequestBody(dailyId);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast always matches, because Data returns a field declared as BasicData.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int daily_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int dailyId)
            {
                this.daily_id = dailyId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int consecutive_count;
                    /// <summary>
                    /// consecutive_vip_rank arrives in the same object as consecutive_count, so
                    /// both reflect one response.
                    /// </summary>
                    [SerializeField] private int consecutive_vip_rank;
                    [SerializeField] private Common.ItemData[] ticket_list;
                    [SerializeField] private Common.StaminaData[] stamina;
                    public int ConsecutiveCount { get{return this.consecutive_count;} }
                    public int ConsecutiveVipRank { get{return this.consecutive_vip_rank;} }
                    public Common.ItemData[] TicketList { get{return this.ticket_list;} }
                    public Common.StaminaData[] Stamina { get{return this.stamina;} }
                }

                [Serializable]
                public class StageData
                {
                    [Serializable]
                    public class EnemyData
                    {
                        /// <summary>
                        /// This is a separate type from Common.ShipData and from
                        /// CompetitionStageList's nested ShipData, and it holds only a category.
                        /// </summary>
                        [Serializable]
                        public class ShipData
                        {
                            [SerializeField] private int category;
                            public int Category { get{return this.category;} }
                        }

                        [SerializeField] private int formation_id;
                        [SerializeField] private ShipData[] ship_list;
                        public int FormationId { get{return this.formation_id;} }
                        public ShipData[] ShipList { get{return this.ship_list;} }
                    }

                    [SerializeField] private int id;
                    [SerializeField] private string name;
                    /// <summary>
                    /// state is a plain int with no named constants here, so its values are
                    /// whatever the response contains. The competition stage list has no such
                    /// field.
                    /// </summary>
                    [SerializeField] private int state;
                    [SerializeField] private int difficulty;
                    [SerializeField] private Common.ItemData[] reward_list;
                    [SerializeField] private int need_stamina;
                    [SerializeField] private int recommended_capability;
                    [SerializeField] private int time_type;
                    [SerializeField] private int weather_type;
                    [SerializeField] private bool is_boss;
                    /// <summary>
                    /// Enemy holds only a formation id and the ship categories. JsonUtility skips
                    /// keys that have no matching field, so no other enemy detail is parsed.
                    /// </summary>
                    [SerializeField] private EnemyData enemy;
                    public int Id { get{return this.id;} }
                    public string Name { get{return this.name;} }
                    public int State { get{return this.state;} }
                    public int Difficulty { get{return this.difficulty;} }
                    public Common.ItemData[] RewardList { get{return this.reward_list;} }
                    public int NeedStamina { get{return this.need_stamina;} }
                    public int RecommendedCapability { get{return this.recommended_capability;} }
                    public int TimeType { get{return this.time_type;} }
                    public int WeatherType { get{return this.weather_type;} }
                    public bool IsBoss { get{return this.is_boss;} }
                    public EnemyData Enemy { get{return this.enemy;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// JSON keys must match these snake_case names exactly; a key spelled differently
                /// is ignored and the field keeps its default.
                /// </summary>
                [SerializeField] private StageData[] stage_list;
                public PlayerData Player { get{return this.player;} }
                public StageData[] StageList { get{return this.stage_list;} }
            }
        }
    }
}
