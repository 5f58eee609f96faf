/*
 * Sends a user id and password to the user_transfer_confirm API and parses the reply. The reply
 * reports whether the check passed, how many attempts remain and a short player profile with name,
 * level and ingot count. The parameterless constructor sends two empty strings. The three values
 * arrive together in one data block, and nothing in this class ties Player or RestChallengeCount
 * to the value of IsSucceeded.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///引継ぎ先アカウントの確認
    ///<summary>
    public class UserTransferConfirm : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public UserTransferConfirm()
            : this(string.Empty, string.Empty)
        {
        }

        public UserTransferConfirm(string userId, string password)
        {
            this.ApiName = "user_transfer_confirm";
            // Both strings go into the request unchanged, under the keys user_id and password.
            this.Request = new RequestBody(userId, password);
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
            [SerializeField] private string user_id;
            [SerializeField] private string password;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string userId, string password)
            {
                this.user_id = userId;
                this.password = password;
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
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private string name;
                    [SerializeField] private int level;
                    [SerializeField] private int ingot;
                    public string Name { get{return this.name;} }
                    public int Level { get{return this.level;} }
                    public int Ingot { get{return this.ingot;} }
                }

                [SerializeField] private bool is_succeeded;
                /// <summary>
                /// This int is read straight from the reply; the class never counts or decreases it
                /// itself.
                /// </summary>
                [SerializeField] private int rest_challenge_count;
                [SerializeField] private PlayerData player;
                public bool IsSucceeded { get{return this.is_succeeded;} }
                public int RestChallengeCount { get{return this.rest_challenge_count;} }
                /// <summary>
                /// Player is exposed whatever IsSucceeded holds, so its contents after a failed
                /// check come only from the server's reply.
                /// </summary>
                public PlayerData Player { get{return this.player;} }
            }
        }
    }
}
