/*
 * Sends the parameterless "friend" request and parses the reply into a friend list, a maximum
 * friend count, an approval count and an invite message. The constructor sets ApiName and Request.
 * SetResponseBody later fills ResponseBase and the typed ResponseData from the JSON.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///フレンド管理情報取得
    ///<summary>
    public class Friend : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public Friend()
        {
            this.ApiName = "friend";
            // The request body carries nothing but the api field, so this command takes no
            // arguments.
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Casting Data back to BasicData only restores the declared type of the data field;
            // ResponseData is null before this runs.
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
                /// Extends the shared Common.FriendData with an is_new flag that only this reply's
                /// list entries carry.
                /// </summary>
                [Serializable]
                public class FriendData : Common.FriendData
                {
                    [SerializeField] private bool is_new;
                    public bool IsNew { get{return this.is_new;} }
                }

                [SerializeField] private int max_friend_count;
                [SerializeField] private int approval_count;
                /// <summary>
                /// The getter hands out the stored array itself, so a caller that changes its
                /// elements changes the parsed data.
                /// </summary>
                [SerializeField] private FriendData[] friend_list;
                [SerializeField] private string invite_message;
                public int MaxFriendCount { get{return this.max_friend_count;} }
                public int ApprovalCount { get{return this.approval_count;} }
                public FriendData[] FriendList { get{return this.friend_list;} }
                public string InviteMessage { get{return this.invite_message;} }
            }
        }
    }
}
