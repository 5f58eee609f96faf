/*
 * Performs the user_login command with the user id and password held in NetworkManager.SaveData,
 * then parses the reply with JsonUtility. The reply data says whether the tutorial is finished and
 * gives a policy version number. If a key is missing from the JSON, its field stays false or 0,
 * and callers cannot tell that apart from a real value.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ログイン（保存済みのuidとpwdを送る）
    ///<summary>
    public class UserLogin : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public UserLogin()
        {
            this.ApiName = "user_login";
            // The credentials are read once, here, so a command built before SaveData is updated
            // still sends the old pair.
            this.Request = new RequestBody(NetworkManager.SaveData.UserId, NetworkManager.SaveData.Password);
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
            [SerializeField] private string uid;
            [SerializeField] private string pwd;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string uid, string pwd)
            {
                this.uid = uid;
                this.pwd = pwd;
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
                [SerializeField] private bool is_tutorial_end;
                [SerializeField] private int policy_version;
                public bool IsTutorialEnd { get{return this.is_tutorial_end;} }
                public int PolicyVersion { get{return this.policy_version;} }
            }
        }
    }
}
