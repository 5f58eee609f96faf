/*
 * Fetches expedition status: the player's currency and ticket, and the expeditions arranged by
 * group. The request is empty. SetResponseBody parses the reply with JsonUtility into
 * ResponseBody, keeps it as ResponseBase and exposes its data as ResponseData. Player gives ingot
 * and ticket. ExpeditionGroupList gives groups, each with a fleet limit and ExpeditionData entries
 * holding timing, recommendations, possible rewards, shortcut values and repeat progress.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///遠征情報取得
    ///<summary>
    public class ExpeditionPatrolInfo : CommandBase
    {
        /// <summary>
        /// Assigned only in SetResponseBody, so it is null until a reply has been parsed.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public ExpeditionPatrolInfo()
        {
            this.ApiName = "expedition_patrol_info";
            this.Request = new RequestBody();
        }

        public IObservable<ExpeditionPatrolInfo> OnRequestAsObservable()
        {
            // Passes its own type to the base generic method, so subscribers receive this instance
            // and can read ResponseData.
            return this.OnRequestAsObservable<ExpeditionPatrolInfo>();
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility maps only public fields or fields marked SerializeField, never the
            // read-only properties, so the JSON keys must equal the snake_case field names.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody()
            {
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
                    [SerializeField] private int consecutive_vip_rank;
                    [SerializeField] private int ingot;
                    /// <summary>
                    /// ticket is a single Common.ItemData, not an array, so the player's ticket
                    /// comes back as one item.
                    /// </summary>
                    [SerializeField] private Common.ItemData ticket;
                    public int ConsecutiveVipRank { get{return this.consecutive_vip_rank;} }
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData Ticket { get{return this.ticket;} }
                }

                [Serializable]
                public class ExpeditionGroupData
                {
                    [Serializable]
                    public class ExpeditionData
                    {
                        [SerializeField] private int id;
                        [SerializeField] private int sort_id;
                        [SerializeField] private string name;
                        /// <summary>
                        /// event_finish_time and complete_time use long so that values beyond int's
                        /// 2,147,483,647 limit still parse, while expedition_seconds stays an int.
                        /// </summary>
                        [SerializeField] private long event_finish_time;
                        [SerializeField] private int image_id;
                        [SerializeField] private int expedition_seconds;
                        /// <summary>
                        /// recommended_ship_category is an int array, so one expedition may list
                        /// several categories; an empty JSON array yields a zero-length array.
                        /// </summary>
                        [SerializeField] private int[] recommended_ship_category;
                        [SerializeField] private int recommended_capability;
                        [SerializeField] private Common.ItemData[] possible_reward_list;
                        [SerializeField] private int state;
                        [SerializeField] private int fleet_id;
                        /// <summary>
                        /// Two shortcut values are carried side by side on each expedition: an
                        /// ingot amount and an item.
                        /// </summary>
                        [SerializeField] private int shortcut_ingot;
                        [SerializeField] private Common.ItemData shortcut_ticket;
                        [SerializeField] private long complete_time;
                        /// <summary>
                        /// is_consecutive is a bool here, while ExpeditionPatrolStart sends the
                        /// same flag as an int.
                        /// </summary>
                        [SerializeField] private bool is_consecutive;
                        [SerializeField] private int completed_count;
                        public int Id { get{return this.id;} }
                        public int SortId { get{return this.sort_id;} }
                        public string Name { get{return this.name;} }
                        public long EventFinishTime { get{return this.event_finish_time;} }
                        public int ImageId { get{return this.image_id;} }
                        public int ExpeditionSeconds { get{return this.expedition_seconds;} }
                        public int[] RecommendedShipCategory { get{return this.recommended_ship_category;} }
                        public int RecommendedCapability { get{return this.recommended_capability;} }
                        public Common.ItemData[] PossibleRewardList { get{return this.possible_reward_list;} }
                        public int State { get{return this.state;} }
                        public int FleetId { get{return this.fleet_id;} }
                        public int ShortcutIngot { get{return this.shortcut_ingot;} }
                        public Common.ItemData ShortcutTicket { get{return this.shortcut_ticket;} }
                        public long CompleteTime { get{return this.complete_time;} }
                        public bool IsConsecutive { get{return this.is_consecutive;} }
                        public int CompletedCount { get{return this.completed_count;} }
                    }

                    [SerializeField] private int group_id;
                    [SerializeField] private string group_name;
                    /// <summary>
                    /// max_fleet_count belongs to the group as a whole, not to each expedition in
                    /// expedition_list.
                    /// </summary>
                    [SerializeField] private int max_fleet_count;
                    [SerializeField] private ExpeditionData[] expedition_list;
                    public int GroupId { get{return this.group_id;} }
                    public string GroupName { get{return this.group_name;} }
                    public int MaxFleetCount { get{return this.max_fleet_count;} }
                    public ExpeditionData[] ExpeditionList { get{return this.expedition_list;} }
                }

                /// <summary>
                /// player and expedition_group_list map to the top-level keys of the data object.
                /// </summary>
                [SerializeField] private PlayerData player;
                [SerializeField] private ExpeditionGroupData[] expedition_group_list;
                public PlayerData Player { get{return this.player;} }
                public ExpeditionGroupData[] ExpeditionGroupList { get{return this.expedition_group_list;} }
            }
        }
    }
}
