/*
 * Builds the guild_search_top request, which sends nothing but the api block. It parses the reply
 * into the requesting player's guild plus a list of recommended guilds. SetResponseBody fills
 * ResponseData from the JSON, and before it runs ResponseData is null.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルド検索トップ
    ///<summary>
    public class GuildSearchTop : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public GuildSearchTop()
        {
            this.ApiName = "guild_search_top";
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

            /// <summary>
            /// The setter converts with as, so assigning any ResponseDataBase that is not a
            /// BasicData stores null rather than throwing.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// Field names must match the JSON keys exactly, because JsonUtility maps by field
                /// name. Renaming request_guild to C# style would leave it unfilled.
                /// </summary>
                [SerializeField] private CommonGuild.GuildData request_guild;
                [SerializeField] private CommonGuild.GuildData[] recommended_guild_list;
                public CommonGuild.GuildData RequestGuild { get{return this.request_guild;} }
                public CommonGuild.GuildData[] RecommendedGuildList { get{return this.recommended_guild_list;} }
            }
        }
    }
}
