/*
 * Fetches a friend list and two point values, taking no request parameters besides api.
 * SetResponseBody parses the reply with JsonUtility and stores it as ResponseBase and as the typed
 * ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///任務の樹助っ人一覧取得
    ///<summary>
    public class TreeFriendList : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public TreeFriendList()
        {
            this.ApiName = "tree_friend_list";
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Cannot throw; the BasicData or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            /// <summary>
            /// Empty because api is the only field, and it is set through the Api property.
            /// </summary>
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
                /// Two separate point values, one for others and one for friends, each read as a
                /// plain int.
                /// </summary>
                [SerializeField] private int others_get_point;
                [SerializeField] private int friend_get_point;
                /// <summary>
                /// Uses the shared Common.FriendData element type.
                /// </summary>
                [SerializeField] private Common.FriendData[] friend_list;
                public int OthersGetPoint { get{return this.others_get_point;} }
                public int FriendGetPoint { get{return this.friend_get_point;} }
                public Common.FriendData[] FriendList { get{return this.friend_list;} }
            }
        }
    }
}
