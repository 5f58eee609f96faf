/*
 * Runs the daily_continuous_play call with a daily id, a stage id and a sally count. It parses the
 * reply into player state, a list of per-result rewards, and four lists of updated items, ships,
 * crew and parts. The request is fixed at construction. ResponseData is assigned only in
 * SetResponseBody and is null before that.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///海軍演習連戦
    ///<summary>
    public class DailyContinuousPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// All three parameters default to 0, including sally_count.
        /// </summary>
        public DailyContinuousPlay()
            : this(0, 0, 0)
        {
        }

        public DailyContinuousPlay(int dailyId, int stageId, int sallyCount)
        {
            this.ApiName = "daily_continuous_play";
            this.Request = new RequestBody(dailyId, stageId, sallyCount);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int daily_id;
            [SerializeField] private int stage_id;
            /// <summary>
            /// sally_count is sent as given; nothing here checks that it is positive or within any
            /// limit.
            /// </summary>
            [SerializeField] private int sally_count;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int dailyId, int stageId, int sallyCount)
            {
                this.daily_id = dailyId;
                this.stage_id = stageId;
                this.sally_count = sallyCount;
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
                    [SerializeField] private Common.StaminaData[] stamina;
                    /// <summary>
                    /// The same consecutive_count key also appears in DailyStageList's player data,
                    /// where it is read from a different response.
                    /// </summary>
                    [SerializeField] private int consecutive_count;
                    public Common.StaminaData[] Stamina { get{return this.stamina;} }
                    public int ConsecutiveCount { get{return this.consecutive_count;} }
                }

                [Serializable]
                public class ResultData
                {
                    [SerializeField] private Common.ItemData[] reward_list;
                    public Common.ItemData[] RewardList { get{return this.reward_list;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// The length of ResultList is set by the response, not by the request. Code that
                /// pairs entries with sallies cannot assume the two counts agree.
                /// </summary>
                [SerializeField] private ResultData[] result_list;
                [SerializeField] private Common.ItemData[] update_item_list;
                /// <summary>
                /// Unlike ResultData and PlayerData, these four arrays use Common types rather than
                /// nested ones, so they share their shape with other commands that use the same
                /// Common classes.
                /// </summary>
                [SerializeField] private Common.ShipData[] update_ship_list;
                [SerializeField] private Common.CrewData[] update_crew_list;
                [SerializeField] private Common.PartsData[] update_parts_list;
                public PlayerData Player { get{return this.player;} }
                public ResultData[] ResultList { get{return this.result_list;} }
                public Common.ItemData[] UpdateItemList { get{return this.update_item_list;} }
                public Common.ShipData[] UpdateShipList { get{return this.update_ship_list;} }
                public Common.CrewData[] UpdateCrewList { get{return this.update_crew_list;} }
                public Common.PartsData[] UpdatePartsList { get{return this.update_parts_list;} }
            }
        }
    }
}
