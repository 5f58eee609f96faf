/*
 * Sends the parameterless gate_open API call and parses a reply that gives endpoints for the API,
 * resources and web views, plus a resource version string. The request carries only the api field.
 * SetResponseBody parses the JSON, stores the body as ResponseBase and exposes its data as
 * ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ゲートオープン（接続先の取得）
    ///<summary>
    public class GateOpen : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody runs, since the constructor leaves it unset.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public GateOpen()
        {
            this.ApiName = "gate_open";
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Cannot fail on type, since Data hands back the BasicData field itself.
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
            /// Because the setter casts with as, assigning a value that is not BasicData stores
            /// null here.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// ep_api becomes the next BaseApiUrl, so it ends with a slash.
                /// </summary>
                [SerializeField] private string ep_api;
                [SerializeField] private string ep_res;
                [SerializeField] private string res_ver;
                [SerializeField] private string ep_webview;
                public string EpApi { get{return this.ep_api;} }
                public string EpRes { get{return this.ep_res;} }
                public string ResVer { get{return this.res_ver;} }
                public string EpWebview { get{return this.ep_webview;} }
            }
        }
    }
}
