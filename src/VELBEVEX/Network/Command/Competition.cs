/*
 * Fetches the state of one competition (争奪戦), chosen by id, together with the player's tickets and
 * stamina. The request sends only competition_id. The reply splits into a player block (ticket
 * items and stamina entries) and a competition block with its state, stage name, banner, start and
 * end times as longs, hp values, destroy and contribution rewards, a war report list and two
 * flags. SetResponseBody fills ResponseBase and ResponseData. ResponseData is null until it runs.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///争奪戦情報取得
    ///<summary>
    public class Competition : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody has run.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Sends competition id 0.
        /// </summary>
        public Competition()
            : this(0)
        {
        }

        public Competition(int competitionId)
        {
            this.ApiName = "competition";
            this.Request = new RequestBody(competitionId);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast cannot fail on a non-null value, because Data returns the BasicData-typed
            // field.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int competition_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int competitionId)
            {
                this.competition_id = competitionId;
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
                    [SerializeField] private Common.ItemData[] ticket_list;
                    /// <summary>
                    /// An array even though the key is singular, so callers must index into it
                    /// rather than read a single value.
                    /// </summary>
                    [SerializeField] private Common.StaminaData[] stamina;
                    public Common.ItemData[] TicketList { get{return this.ticket_list;} }
                    public Common.StaminaData[] Stamina { get{return this.stamina;} }
                }

                [Serializable]
                public class CompetitionData
                {
                    [Serializable]
                    public class WarReportData
                    {
                        /// <summary>
                        /// One report line: a user name string and that user's contribution points.
                        /// </summary>
                        [SerializeField] private string user_name;
                        [SerializeField] private int contribution_point;
                        public string UserName { get{return this.user_name;} }
                        public int ContributionPoint { get{return this.contribution_point;} }
                    }

                    [SerializeField] private int id;
                    /// <summary>
                    /// A plain int from the server. No set of values is fixed in this class.
                    /// </summary>
                    [SerializeField] private int state;
                    [SerializeField] private string stage_name;
                    [SerializeField] private Common.BannerData banner;
                    /// <summary>
                    /// Parsed as long, not int. Both times are passed through without conversion.
                    /// </summary>
                    [SerializeField] private long start_time;
                    [SerializeField] private long end_time;
                    [SerializeField] private int contribution_point;
                    /// <summary>
                    /// max_hp and rest_hp are independent ints. Nothing here keeps rest_hp within 0
                    /// to max_hp.
                    /// </summary>
                    [SerializeField] private int max_hp;
                    [SerializeField] private int rest_hp;
                    [SerializeField] private Common.ItemData[] destroy_reward_list;
                    /// <summary>
                    /// A single item, not an array like destroy_reward_list.
                    /// </summary>
                    [SerializeField] private Common.ItemData total_contribution_reward;
                    [SerializeField] private WarReportData[] war_report_list;
                    /// <summary>
                    /// is_destroy is parsed separately from rest_hp, so a consumer can read it
                    /// without comparing hp values.
                    /// </summary>
                    [SerializeField] private bool is_destroy;
                    [SerializeField] private bool is_show_result;
                    public int Id { get{return this.id;} }
                    public int State { get{return this.state;} }
                    public string StageName { get{return this.stage_name;} }
                    public Common.BannerData Banner { get{return this.banner;} }
                    public long StartTime { get{return this.start_time;} }
                    public long EndTime { get{return this.end_time;} }
                    public int ContributionPoint { get{return this.contribution_point;} }
                    public int MaxHp { get{return this.max_hp;} }
                    public int RestHp { get{return this.rest_hp;} }
                    public Common.ItemData[] DestroyRewardList { get{return this.destroy_reward_list;} }
                    public Common.ItemData TotalContributionReward { get{return this.total_contribution_reward;} }
                    public WarReportData[] WarReportList { get{return this.war_report_list;} }
                    public bool IsDestroy { get{return this.is_destroy;} }
                    public bool IsShowResult { get{return this.is_show_result;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private CompetitionData competition;
                public PlayerData Player { get{return this.player;} }
                /// <summary>
                /// The property shares the enclosing command's name. Inside BasicData, the bare
                /// name Competition refers to this property, not to the class.
                /// </summary>
                public CompetitionData Competition { get{return this.competition;} }
            }
        }
    }
}
