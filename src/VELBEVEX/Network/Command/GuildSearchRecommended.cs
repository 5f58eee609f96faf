/*
 * Builds the guild_search_recommended request, which sends one type number alongside the api
 * block, and turns the server's JSON reply into a typed guild list. The constructor fixes ApiName
 * and the request body up front. ResponseData stays null until SetResponseBody has parsed a reply.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///おすすめギルド検索
    ///<summary>
    public class GuildSearchRecommended : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public GuildSearchRecommended()
            : this(0)
        {
        }

        /// <summary>
        /// The parameterless constructor chains here with 0, so type is sent as 0 unless a caller
        /// passes another value.
        /// </summary>
        public GuildSearchRecommended(int type)
        {
            this.ApiName = "guild_search_recommended";
            this.Request = new RequestBody(type);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // ResponseBase keeps the parsed body for shared handling, and ResponseData exposes the
            // same data typed as BasicData. The cast cannot fail, because Data only returns a
            // BasicData field, though that field may be null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int type;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int type)
            {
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
                [SerializeField] private CommonGuild.GuildData[] guild_list;
                public CommonGuild.GuildData[] GuildList { get{return this.guild_list;} }
            }
        }
    }
}
