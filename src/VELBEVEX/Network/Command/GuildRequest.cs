/*
 * Sends guild_request for one guild id and parses a reply that echoes a guild id. SetResponseBody
 * parses the JSON, stores the body as ResponseBase and exposes the data as ResponseData, which is
 * null before that call.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルド加入申請
    ///<summary>
    public class GuildRequest : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends guild_id 0.
        /// </summary>
        public GuildRequest()
            : this(0)
        {
        }

        public GuildRequest(long guildId)
        {
            this.ApiName = "guild_request";
            this.Request = new RequestBody(guildId);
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
            [SerializeField] private long guild_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long guildId)
            {
                this.guild_id = guildId;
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
                /// <summary>
                /// Taken from the reply rather than the request. It reads 0 when the key is absent,
                /// which is the same value the parameterless constructor sends.
                /// </summary>
                [SerializeField] private long guild_id;
                public long GuildId { get{return this.guild_id;} }
            }
        }
    }
}
