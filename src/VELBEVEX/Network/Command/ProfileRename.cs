/*
 * Renames the player with the profile_rename api and reads back the resulting name. The new name
 * goes into RequestBody. SetResponseBody parses the reply and exposes it as ResponseData, whose
 * AfterPlayerName holds the name from the reply.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プレイヤー名変更
    ///<summary>
    public class ProfileRename : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends an empty name; the other constructor stores its argument as
        /// given, null included.
        /// </summary>
        public ProfileRename()
            : this(string.Empty)
        {
        }

        public ProfileRename(string name)
        {
            this.ApiName = "profile_rename";
            this.Request = new RequestBody(name);
        }

        public IObservable<ProfileRename> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ProfileRename>();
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
            [SerializeField] private string name;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string name)
            {
                this.name = name;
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
                [SerializeField] private string after_player_name;
                public string AfterPlayerName { get{return this.after_player_name;} }
            }
        }
    }
}
