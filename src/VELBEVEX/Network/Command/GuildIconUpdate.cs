/*
 * Sends guild_icon_update with a frame id and a symbol id, and parses a reply whose data declares
 * no fields. SetResponseBody parses the JSON, stores the body as ResponseBase and exposes the data
 * as ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルドアイコン更新
    ///<summary>
    public class GuildIconUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends frame_id 0 and symbol_id 0.
        /// </summary>
        public GuildIconUpdate()
            : this(0, 0)
        {
        }

        /// <summary>
        /// The frame id comes first. Swapping the two ints still compiles but sends each value
        /// under the other key.
        /// </summary>
        public GuildIconUpdate(int frameId, int symbolId)
        {
            this.ApiName = "guild_icon_update";
            this.Request = new RequestBody(frameId, symbolId);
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
            [SerializeField] private int frame_id;
            [SerializeField] private int symbol_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int frameId, int symbolId)
            {
                this.frame_id = frameId;
                this.symbol_id = symbolId;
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
