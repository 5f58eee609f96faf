/*
 * Sends pvp_ranking_reward with a rank id and parses a list of reward bands. Each band is bounded
 * by top_ranking and under_ranking and lists its item rewards. SetResponseBody stores the parsed
 * body in ResponseBase and the payload in ResponseData. ResponseData stays null before that call.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///演習ランキング報酬取得
    ///<summary>
    public class PvpRankingReward : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// With no arguments, rank_id 0 is sent.
        /// </summary>
        public PvpRankingReward()
            : this(0)
        {
        }

        public PvpRankingReward(int rankId)
        {
            this.ApiName = "pvp_ranking_reward";
            this.Request = new RequestBody(rankId);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast never throws, since Data yields the BasicData field.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int rank_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int rankId)
            {
                this.rank_id = rankId;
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
                public class RewardData
                {
                    [Serializable]
                    public class ItemData : Common.ItemData
                    {
                        [SerializeField] private Common.ShipMasterData ship_info;
                        [SerializeField] private Common.CrewMasterData crew_info;
                        [SerializeField] private Common.PartsMasterData parts_info;
                        public Common.ShipMasterData ShipInfo { get{return this.ship_info;} }
                        public Common.CrewMasterData CrewInfo { get{return this.crew_info;} }
                        public Common.PartsMasterData PartsInfo { get{return this.parts_info;} }
                    }

                    /// <summary>
                    /// Both bounds are read as sent. Nothing checks that top_ranking is not above
                    /// under_ranking, or which ends of the band are inclusive.
                    /// </summary>
                    [SerializeField] private int top_ranking;
                    [SerializeField] private int under_ranking;
                    [SerializeField] private ItemData[] item_list;
                    public int TopRanking { get{return this.top_ranking;} }
                    public int UnderRanking { get{return this.under_ranking;} }
                    public ItemData[] ItemList { get{return this.item_list;} }
                }

                [SerializeField] private RewardData[] reward_list;
                public RewardData[] RewardList { get{return this.reward_list;} }
            }
        }
    }
}
