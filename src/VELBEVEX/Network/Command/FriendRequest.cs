/*
 * Sends "friend_request" with a single code string. Like friend_remove's reply, this reply type
 * carries no payload fields. Construction sets the API name and request body, and SetResponseBody
 * parses the JSON into ResponseBase and ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///フレンド申請
    ///<summary>
    public class FriendRequest : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public FriendRequest()
            : this(string.Empty)
        {
        }

        public FriendRequest(string code)
        {
            // friend_request, friend_request_cancel and friend_remove all send the same single
            // code field, so ApiName is the only thing that tells these commands apart.
            this.ApiName = "friend_request";
            this.Request = new RequestBody(code);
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
            /// Serialized under the JSON key code; the value is whatever the constructor received.
            /// </summary>
            [SerializeField] private string code;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string code)
            {
                this.code = code;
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
