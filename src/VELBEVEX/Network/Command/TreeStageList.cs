/*
 * Requests the stage list of one tree through tree_stage_list and maps the JSON reply onto nested
 * serializable classes. The constructor sets the api name and wraps the tree id in RequestBody.
 * SetResponseBody then parses the reply with JsonUtility, stores the whole body as ResponseBase
 * and stores the typed data object as ResponseData. The reply pairs the player's holdings (tickets
 * and stamina entries) with an array of stages. Each stage carries rewards, challenge counts, time
 * and weather values, a boss flag and an enemy formation with its ships.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///任務の樹ステージ一覧取得
    ///<summary>
    public class TreeStageList : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Passes tree id 0 to the one-argument constructor, so the api name and request are always
        /// set.
        /// </summary>
        public TreeStageList()
            : this(0)
        {
        }

        public TreeStageList(int treeId)
        {
            this.ApiName = "tree_stage_list";
            this.Request = new RequestBody(treeId);
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility fills fields by matching JSON keys to field names; keys missing from the
            // reply leave the matching fields at their defaults instead of causing an error.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// Backs the base class's Api property; because this is a serialized field, whatever is
            /// assigned through Api is kept alongside the other request fields.
            /// </summary>
            [SerializeField] private ApiBase api;
            /// <summary>
            /// Private fields are marked SerializeField so Unity's serializer includes them, and
            /// the field name itself is the JSON key, so renaming it changes the wire format.
            /// </summary>
            [SerializeField] private int tree_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int treeId)
            {
                this.tree_id = treeId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter uses as, so assigning a ResponseDataBase of any other type stores null
            /// instead of throwing.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private Common.ItemData[] ticket_list;
                    [SerializeField] private Common.StaminaData[] stamina;
                    public Common.ItemData[] TicketList { get{return this.ticket_list;} }
                    public Common.StaminaData[] Stamina { get{return this.stamina;} }
                }

                [Serializable]
                public class StageData
                {
                    [Serializable]
                    public class EnemyData
                    {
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

                    /// <summary>
                    /// A reward is an ItemData with one extra key, reward_type, read from the same
                    /// JSON object.
                    /// </summary>
                    [Serializable]
                    public class RewardData : Common.ItemData
                    {
                        [SerializeField] private int reward_type;
                        public int RewardType { get{return this.reward_type;} }
                    }

                    [SerializeField] private int id;
                    [SerializeField] private string name;
                    [SerializeField] private int state;
                    [SerializeField] private bool[] is_quotas;
                    [SerializeField] private RewardData[] reward_list;
                    /// <summary>
                    /// These numbers are taken exactly as the reply sends them; nothing here clamps
                    /// them or derives one from another, so the remaining challenge count is
                    /// whatever the server reported.
                    /// </summary>
                    [SerializeField] private int need_stamina;
                    [SerializeField] private int recommended_capability;
                    [SerializeField] private int rest_challenge_count;
                    [SerializeField] private int max_challenge_count;
                    [SerializeField] private int time_type;
                    [SerializeField] private int weather_type;
                    [SerializeField] private bool is_boss;
                    [SerializeField] private EnemyData enemy;
                    public int Id { get{return this.id;} }
                    public string Name { get{return this.name;} }
                    public int State { get{return this.state;} }
                    public bool[] IsQuotas { get{return this.is_quotas;} }
                    public RewardData[] RewardList { get{return this.reward_list;} }
                    public int NeedStamina { get{return this.need_stamina;} }
                    public int RecommendedCapability { get{return this.recommended_capability;} }
                    public int RestChallengeCount { get{return this.rest_challenge_count;} }
                    public int MaxChallengeCount { get{return this.max_challenge_count;} }
                    public int TimeType { get{return this.time_type;} }
                    public int WeatherType { get{return this.weather_type;} }
                    public bool IsBoss { get{return this.is_boss;} }
                    public EnemyData Enemy { get{return this.enemy;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// Stages keep the order of the JSON array.
                /// </summary>
                [SerializeField] private StageData[] stage_list;
                public PlayerData Player { get{return this.player;} }
                public StageData[] StageList { get{return this.stage_list;} }
            }
        }
    }
}
