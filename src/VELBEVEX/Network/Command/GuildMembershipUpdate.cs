/*
 * Sends guild_membership_update with a member code and a position number, and parses a reply whose
 * data declares no fields. SetResponseBody parses the JSON, keeps the body as ResponseBase and
 * exposes the data as ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルドメンバー役職変更
    ///<summary>
    public class GuildMembershipUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends an empty code and position 0.
        /// </summary>
        public GuildMembershipUpdate()
            : this(string.Empty, 0)
        {
        }

        public GuildMembershipUpdate(string code, int position)
        {
            this.ApiName = "guild_membership_update";
            this.Request = new RequestBody(code, position);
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
            [SerializeField] private string code;
            /// <summary>
            /// A plain int passed as given; this side makes no range check on it.
            /// </summary>
            [SerializeField] private int position;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string code, int position)
            {
                this.code = code;
                this.position = position;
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
            }
        }
    }
}
