/*
 * Sends the parameterless debug_strongest command and parses its reply. The request carries only
 * the api block, and the reply's data object adds no fields beyond ResponseDataBase.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///デバッグ: 最強データ付与
    ///<summary>
    public class DebugStrongest : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public DebugStrongest()
        {
            this.ApiName = "debug_strongest";
            this.Request = new RequestBody();
        }

        public IObservable<DebugStrongest> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<DebugStrongest>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast never fails on type, because Data returns the BasicData-typed field
            // unchanged.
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

            /// <summary>
            /// The setter uses as, so assigning any other ResponseDataBase subtype stores null
            /// rather than throwing.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
            }
        }
    }
}
