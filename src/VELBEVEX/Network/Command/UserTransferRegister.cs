/*
 * Submits a password under the user_transfer_register API name and parses the reply into a
 * ResponseBody whose data block is empty. Besides the API block, the only request field is
 * password, taken unchanged from the constructor argument. The parameterless constructor sends an
 * empty string, and this class does no length or character check.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///引継ぎパスワード登録
    ///<summary>
    public class UserTransferRegister : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public UserTransferRegister()
            : this(string.Empty)
        {
        }

        public UserTransferRegister(string password)
        {
            this.ApiName = "user_transfer_register";
            this.Request = new RequestBody(password);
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
            [SerializeField] private string password;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string password)
            {
                this.password = password;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Because the setter uses as, any data object that is not a BasicData is stored as
            /// null instead of throwing.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
            }
        }
    }
}
