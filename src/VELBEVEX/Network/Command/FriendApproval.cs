/*
 * Sends "friend_approval" with a code and an integer approval flag, then parses the reply. The
 * reply's BasicData declares no fields, so ResponseData has nothing of its own to read. Only
 * members inherited from the base types can carry information.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///フレンド承認
    ///<summary>
    public class FriendApproval : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with an empty code and 0, so a default instance sends exactly those values.
        /// </summary>
        public FriendApproval()
            : this(string.Empty, 0)
        {
        }

        public FriendApproval(string code, int isApproval)
        {
            this.ApiName = "friend_approval";
            this.Request = new RequestBody(code, isApproval);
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
            /// is_approval is an int rather than a bool, so it goes into the JSON as a number;
            /// whatever the caller passes is sent unchanged.
            /// </summary>
            [SerializeField] private int is_approval;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string code, int isApproval)
            {
                this.code = code;
                this.is_approval = isApproval;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            /// <summary>
            /// The empty subclass still gives the data field a concrete serializable type that
            /// JsonUtility can fill.
            /// </summary>
            [Serializable]
            public class BasicData : ResponseDataBase
            {
            }
        }
    }
}
