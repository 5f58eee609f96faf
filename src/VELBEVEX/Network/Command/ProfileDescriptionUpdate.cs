/*
 * Sends a new profile description with the profile_description_update api and reads back the
 * description the server returns. The text goes into RequestBody. SetResponseBody parses the reply
 * and exposes it as ResponseData, whose AfterDescription holds the resulting text.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プロフィール説明文更新
    ///<summary>
    public class ProfileDescriptionUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends an empty description; the other constructor stores its
        /// argument as given, null included.
        /// </summary>
        public ProfileDescriptionUpdate()
            : this(string.Empty)
        {
        }

        public ProfileDescriptionUpdate(string description)
        {
            this.ApiName = "profile_description_update";
            this.Request = new RequestBody(description);
        }

        public IObservable<ProfileDescriptionUpdate> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ProfileDescriptionUpdate>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data always returns the field typed as BasicData, so this cast only narrows the
            // type.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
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
                /// Read from the reply, so it holds the server's value rather than the string
                /// passed to the constructor.
                /// </summary>
                [SerializeField] private string after_description;
                public string AfterDescription { get{return this.after_description;} }
            }
        }
    }
}
