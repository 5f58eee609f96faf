/*
 * Sends the parameterless guild_roll API call and parses a reply with an updated rolled count and
 * one reward entry, which pairs a roll count with reward items. SetResponseBody parses the JSON,
 * keeps the body as ResponseBase and exposes the typed data as ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルド点呼
    ///<summary>
    public class GuildRoll : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody runs, because the constructor never sets it.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public GuildRoll()
        {
            this.ApiName = "guild_roll";
            this.Request = new RequestBody();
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
                public class RollRewardData
                {
                    [SerializeField] private int roll_count;
                    [SerializeField] private Common.ItemData[] reward_list;
                    public int RollCount { get{return this.roll_count;} }
                    public Common.ItemData[] RewardList { get{return this.reward_list;} }
                }

                /// <summary>
                /// The count after this call, read from the reply rather than computed on the
                /// client.
                /// </summary>
                [SerializeField] private int update_rolled_count;
                /// <summary>
                /// A single entry, not an array like roll_item_list in Guild.
                /// </summary>
                [SerializeField] private RollRewardData roll_reward;
                public int UpdateRolledCount { get{return this.update_rolled_count;} }
                public RollRewardData RollReward { get{return this.roll_reward;} }
            }
        }
    }
}
