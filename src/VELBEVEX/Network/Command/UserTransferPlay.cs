/*
 * Carries out the user_transfer_play command with a user id and password and parses the reply. Its
 * data block declares no fields, so this class exposes only ResponseBase and an empty
 * ResponseData. The request shape matches UserTransferConfirm field for field (user_id and
 * password), so the same pair can be passed to both commands.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///引継ぎ実行（引継ぎ先のuidとpwdは共通のレスポンスデータで返る）
    ///<summary>
    public class UserTransferPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends empty strings for both values.
        /// </summary>
        public UserTransferPlay()
            : this(string.Empty, string.Empty)
        {
        }

        public UserTransferPlay(string userId, string password)
        {
            this.ApiName = "user_transfer_play";
            this.Request = new RequestBody(userId, password);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // ResponseBase is set first, so the base-level response fields are stored even though
            // BasicData adds none.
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
            }
        }
    }
}
