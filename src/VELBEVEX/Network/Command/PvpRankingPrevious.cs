/*
 * Requests pvp_ranking_previous, which takes no arguments beyond the inherited api block. It
 * parses one ranking block holding the rank, start and end times, and ranked rows. The order of
 * use is the same as the sibling commands: construct the command, call SetResponseBody with the
 * reply, and only then read ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///演習前回ランキング取得
    ///<summary>
    public class PvpRankingPrevious : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public PvpRankingPrevious()
        {
            this.ApiName = "pvp_ranking_previous";
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast cannot fail, because Data returns the BasicData field.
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

            /// <summary>
            /// Any value passed to this setter that is not a BasicData becomes null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class RankingInfoData
                {
                    [Serializable]
                    public class RankingData
                    {
                        [SerializeField] private int ranking;
                        [SerializeField] private int ranking_point;
                        [SerializeField] private Common.FriendData user_info;
                        public int Ranking { get{return this.ranking;} }
                        public int RankingPoint { get{return this.ranking_point;} }
                        public Common.FriendData UserInfo { get{return this.user_info;} }
                    }

                    [SerializeField] private int rank_id;
                    [SerializeField] private string rank_name;
                    /// <summary>
                    /// Plain long fields; no conversion or unit handling is applied when they are
                    /// read.
                    /// </summary>
                    [SerializeField] private long start_time;
                    [SerializeField] private long end_time;
                    [SerializeField] private RankingData[] ranking_list;
                    public int RankId { get{return this.rank_id;} }
                    public string RankName { get{return this.rank_name;} }
                    public long StartTime { get{return this.start_time;} }
                    public long EndTime { get{return this.end_time;} }
                    public RankingData[] RankingList { get{return this.ranking_list;} }
                }

                [SerializeField] private RankingInfoData ranking_info;
                public RankingInfoData RankingInfo { get{return this.ranking_info;} }
            }
        }
    }
}
