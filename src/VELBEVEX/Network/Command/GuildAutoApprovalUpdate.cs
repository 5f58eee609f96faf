/*
 * Sends guild_auto_approval_update with one boolean and parses a reply that echoes the updated
 * setting. SetResponseBody parses the JSON with JsonUtility, keeps the body as ResponseBase and
 * exposes the data as ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルド自動承認設定更新
    ///<summary>
    public class GuildAutoApprovalUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends is_auto_approval as false.
        /// </summary>
        public GuildAutoApprovalUpdate()
            : this(false)
        {
        }

        public GuildAutoApprovalUpdate(bool isAutoApproval)
        {
            this.ApiName = "guild_auto_approval_update";
            this.Request = new RequestBody(isAutoApproval);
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
            [SerializeField] private bool is_auto_approval;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(bool isAutoApproval)
            {
                this.is_auto_approval = isAutoApproval;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Casting through as means that a foreign ResponseDataBase assigned here becomes null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// Read from the reply, not copied from the request. It stays false when the key is
                /// absent, so a missing key cannot be told apart from a false reply.
                /// </summary>
                [SerializeField] private bool update_is_auto_approval;
                public bool UpdateIsAutoApproval { get{return this.update_is_auto_approval;} }
            }
        }
    }
}
