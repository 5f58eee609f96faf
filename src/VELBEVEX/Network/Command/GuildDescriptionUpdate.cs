/*
 * Sends guild_description_update with new description text and parses a reply that echoes the
 * stored description. SetResponseBody parses the JSON with JsonUtility, keeps the body as
 * ResponseBase and exposes the data as ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルド紹介文更新
    ///<summary>
    public class GuildDescriptionUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends an empty description.
        /// </summary>
        public GuildDescriptionUpdate()
            : this(string.Empty)
        {
        }

        public GuildDescriptionUpdate(string description)
        {
            this.ApiName = "guild_description_update";
            this.Request = new RequestBody(description);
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
            /// Sent exactly as given; this side applies no trimming or length limit.
            /// </summary>
            [SerializeField] private string description;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string description)
            {
                this.description = description;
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
                /// <summary>
                /// Read from the reply rather than copied from the request, so it shows the text
                /// the server returned.
                /// </summary>
                [SerializeField] private string update_description;
                public string UpdateDescription { get{return this.update_description;} }
            }
        }
    }
}
