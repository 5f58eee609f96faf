/*
 * Reports a manual id to the "player_manual_completed" API. The reply's data section declares no
 * fields, so only what ResponseBodyBase holds is read from it. SetResponseBody still parses the
 * JSON and sets both ResponseBase and ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///マニュアル閲覧完了
    ///<summary>
    public class PlayerManualCompleted : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with manual id 0.
        /// </summary>
        public PlayerManualCompleted()
            : this(0)
        {
        }

        public PlayerManualCompleted(int manualId)
        {
            this.ApiName = "player_manual_completed";
            this.Request = new RequestBody(manualId);
        }

        public IObservable<PlayerManualCompleted> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<PlayerManualCompleted>();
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
            [SerializeField] private int manual_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int manualId)
            {
                this.manual_id = manualId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            /// <summary>
            /// Declares no fields, yet it still lets SetResponseBody cast Data and keeps
            /// ResponseData typed the same way as in the other commands.
            /// </summary>
            [Serializable]
            public class BasicData : ResponseDataBase
            {
            }
        }
    }
}
