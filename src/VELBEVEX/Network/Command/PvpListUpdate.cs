/*
 * Sends pvp_list_update with an ingot amount and accepts a reply whose typed payload has no fields
 * of its own, so callers get only what ResponseBase carries. The parameterless constructor chains
 * to the int constructor with 0.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///演習相手一覧更新
    ///<summary>
    public class PvpListUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public PvpListUpdate()
            : this(0)
        {
        }

        public PvpListUpdate(int ingot)
        {
            this.ApiName = "pvp_list_update";
            // The amount is stored unchecked, so zero or negative values are sent as given.
            this.Request = new RequestBody(ingot);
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
            /// <summary>
            /// Serialized under the key ingot, next to api.
            /// </summary>
            [SerializeField] private int ingot;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int ingot)
            {
                this.ingot = ingot;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            /// <summary>
            /// This class is empty, so any keys inside the reply's data object are dropped during
            /// parsing.
            /// </summary>
            [Serializable]
            public class BasicData : ResponseDataBase
            {
            }
        }
    }
}
