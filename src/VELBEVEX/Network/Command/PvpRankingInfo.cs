/*
 * Requests pvp_ranking_info for a rank id and a type value, and parses a single ranking block. The
 * block holds the rank, the rank-up and rank-down names with their ranking values, and a list of
 * ranked players. SetResponseBody fills ResponseBase and ResponseData from the reply via
 * JsonUtility. ResponseData is null until then.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///演習ランキング取得
    ///<summary>
    public class PvpRankingInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The defaults send rank_id 0 and type 0.
        /// </summary>
        public PvpRankingInfo()
            : this(0, 0)
        {
        }

        public PvpRankingInfo(int rankId, int type)
        {
            this.ApiName = "pvp_ranking_info";
            // Both values are stored unchecked and go out under the keys rank_id and type.
            this.Request = new RequestBody(rankId, type);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast holds because Data returns the BasicData field.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int rank_id;
            /// <summary>
            /// Sent unchanged; this class gives the value no meaning of its own.
            /// </summary>
            [SerializeField] private int type;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int rankId, int type)
            {
                this.rank_id = rankId;
                this.type = type;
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
                public class RankingInfoData
                {
                    [Serializable]
                    public class RankingData
                    {
                        [SerializeField] private int ranking;
                        [SerializeField] private int ranking_point;
                        /// <summary>
                        /// Each row's player comes as Common.FriendData, so the row reads whatever
                        /// keys that class declares.
                        /// </summary>
                        [SerializeField] private Common.FriendData user_info;
                        public int Ranking { get{return this.ranking;} }
                        public int RankingPoint { get{return this.ranking_point;} }
                        public Common.FriendData UserInfo { get{return this.user_info;} }
                    }

                    [SerializeField] private int rank_id;
                    [SerializeField] private string rank_name;
                    [SerializeField] private string rankup_name;
                    [SerializeField] private int rankup_ranking;
                    [SerializeField] private string rankdown_name;
                    [SerializeField] private int rankdown_ranking;
                    [SerializeField] private RankingData[] ranking_list;
                    public int RankId { get{return this.rank_id;} }
                    public string RankName { get{return this.rank_name;} }
                    public string RankupName { get{return this.rankup_name;} }
                    public int RankupRanking { get{return this.rankup_ranking;} }
                    public string RankdownName { get{return this.rankdown_name;} }
                    public int RankdownRanking { get{return this.rankdown_ranking;} }
                    public RankingData[] RankingList { get{return this.ranking_list;} }
                }

                [SerializeField] private RankingInfoData ranking_info;
                public RankingInfoData RankingInfo { get{return this.ranking_info;} }
            }
        }
    }
}
