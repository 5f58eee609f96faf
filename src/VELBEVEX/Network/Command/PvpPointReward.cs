/*
 * Sends pvp_point_reward with a rank id. It parses the reply into the player's ranking point total
 * and a list of reward tiers. Each tier pairs a ranking_point value with the items it lists, and
 * those items extend Common.ItemData with ship, crew and parts details. The constructor fixes
 * ApiName and the request. SetResponseBody must run before ResponseData is read.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///演習ポイント報酬取得
    ///<summary>
    public class PvpPointReward : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Without arguments the request sends rank_id 0.
        /// </summary>
        public PvpPointReward()
            : this(0)
        {
        }

        public PvpPointReward(int rankId)
        {
            this.ApiName = "pvp_point_reward";
            this.Request = new RequestBody(rankId);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast cannot throw, because Data returns the BasicData field.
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

                    [SerializeField] private int ranking_point;
                    [SerializeField] private ItemData[] item_list;
                    public int RankingPoint { get{return this.ranking_point;} }
                    public ItemData[] ItemList { get{return this.item_list;} }
                }

                /// <summary>
                /// This outer ranking_point is separate from each RewardData.ranking_point, and
                /// nothing here compares them.
                /// </summary>
                [SerializeField] private int ranking_point;
                [SerializeField] private RewardData[] reward_list;
                public int RankingPoint { get{return this.ranking_point;} }
                public RewardData[] RewardList { get{return this.reward_list;} }
            }
        }
    }
}
