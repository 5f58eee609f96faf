/*
 * Sends guild_search_name with a name string and parses a reply holding a guild list.
 * SetResponseBody parses the JSON, stores the body as ResponseBase and exposes the data as
 * ResponseData, which stays null until then.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルド名検索
    ///<summary>
    public class GuildSearchName : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends an empty name.
        /// </summary>
        public GuildSearchName()
            : this(string.Empty)
        {
        }

        public GuildSearchName(string name)
        {
            this.ApiName = "guild_search_name";
            this.Request = new RequestBody(name);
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
            /// Sent as given, with no trimming or length check on this side.
            /// </summary>
            [SerializeField] private string name;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string name)
            {
                this.name = name;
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
                /// The elements are the shared CommonGuild.GuildData, not the extended types in
                /// Guild or GuildInfo, so fields that only those subclasses add are not parsed from
                /// this reply.
                /// </summary>
                [SerializeField] private CommonGuild.GuildData[] guild_list;
                public CommonGuild.GuildData[] GuildList { get{return this.guild_list;} }
            }
        }
    }
}
