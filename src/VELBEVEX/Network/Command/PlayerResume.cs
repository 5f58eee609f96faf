/*
 * Sends the "player_resume" API with no request fields beyond the api value and parses a reply
 * whose data section declares no fields. The usual flow still applies: the constructor fixes
 * ApiName and RequestBody, and SetResponseBody deserializes the JSON with JsonUtility and stores
 * it as ResponseBase and ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///アプリ復帰
    ///<summary>
    public class PlayerResume : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public PlayerResume()
        {
            this.ApiName = "player_resume";
            this.Request = new RequestBody();
        }

        public IObservable<PlayerResume> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<PlayerResume>();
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

            /// <summary>
            /// No fields, so JsonUtility ignores any keys under data in the reply.
            /// </summary>
            [Serializable]
            public class BasicData : ResponseDataBase
            {
            }
        }
    }
}
