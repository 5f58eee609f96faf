/*
 * Builds the user_entry registration command from the stored UUID and the configured device
 * string, then parses the reply. The reply's own data block declares no fields, so ResponseData
 * carries nothing beyond what ResponseDataBase defines.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///新規ユーザー登録（uidとpwdは共通のレスポンスデータで返る）
    ///<summary>
    public class UserEntry : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public UserEntry()
        {
            this.ApiName = "user_entry";
            // Both values are read from NetworkManager when the command is constructed, so a
            // command built before the stored UUID changes still sends the old value.
            this.Request = new RequestBody(NetworkManager.SaveData.UUID, NetworkManager.Config.Device);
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
            [SerializeField] private string uuid;
            [SerializeField] private string device;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string uuid, string device)
            {
                this.uuid = uuid;
                this.device = device;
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
