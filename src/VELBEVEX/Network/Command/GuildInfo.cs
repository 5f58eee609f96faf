/*
 * Sends guild_info for one guild id and parses a reply holding that guild with its description and
 * member list. The nested GuildData extends the shared guild record. SetResponseBody parses the
 * JSON, stores the body as ResponseBase and exposes the typed data as ResponseData, which is null
 * until then.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルド詳細取得
    ///<summary>
    public class GuildInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends guild_id 0.
        /// </summary>
        public GuildInfo()
            : this(0)
        {
        }

        public GuildInfo(long guildId)
        {
            this.ApiName = "guild_info";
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
            /// <summary>
            /// A long, matching the guild id type used by Guild and GuildRequest.
            /// </summary>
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
                [Serializable]
                public class GuildData : CommonGuild.GuildData
                {
                    [SerializeField] private string description;
                    [SerializeField] private CommonGuild.GuildMemberData[] guild_member_list;
                    public string Description { get{return this.description;} }
                    public CommonGuild.GuildMemberData[] GuildMemberList { get{return this.guild_member_list;} }
                }

                [SerializeField] private GuildData guild;
                public GuildData Guild { get{return this.guild;} }
            }
        }
    }
}
