/*
 * Sends the parameterless guild_invite_list API call and parses a reply holding an invite list
 * made of shared friend records. SetResponseBody parses the JSON, keeps the body as ResponseBase
 * and exposes the data as ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルド勧誘中一覧取得
    ///<summary>
    public class GuildInviteList : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody runs, so read it only after the reply has been set.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public GuildInviteList()
        {
            this.ApiName = "guild_invite_list";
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
                /// <summary>
                /// Typed as the shared FriendData, the same element type that GuildRequestList uses
                /// for its request list.
                /// </summary>
                [SerializeField] private Common.FriendData[] invite_list;
                public Common.FriendData[] InviteList { get{return this.invite_list;} }
            }
        }
    }
}
