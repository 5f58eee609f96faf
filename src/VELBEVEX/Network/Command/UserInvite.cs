/*
 * Sends an invite code under the user_invite API name and parses the reply into a ResponseBody
 * whose data block declares no fields of its own. The parameterless constructor sends an empty
 * string as the code. Nothing here checks the code's format or length before it goes into the
 * request.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///招待コード入力
    ///<summary>
    public class UserInvite : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public UserInvite()
            : this(string.Empty)
        {
        }

        public UserInvite(string inviteCode)
        {
            this.ApiName = "user_invite";
            this.Request = new RequestBody(inviteCode);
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
            [SerializeField] private string invite_code;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string inviteCode)
            {
                // The field name invite_code is the key the serialized request uses, so it must
                // keep this exact spelling.
                this.invite_code = inviteCode;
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
