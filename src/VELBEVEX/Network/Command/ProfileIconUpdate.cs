/*
 * Switches the player's profile icon with the profile_icon_update api. The id goes into
 * RequestBody, and SetResponseBody parses the reply. Its BasicData declares no fields, so
 * ResponseData carries only what ResponseDataBase itself holds.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プロフィールアイコン変更
    ///<summary>
    public class ProfileIconUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Without an argument the request carries icon id 0.
        /// </summary>
        public ProfileIconUpdate()
            : this(0)
        {
        }

        public ProfileIconUpdate(int iconId)
        {
            this.ApiName = "profile_icon_update";
            this.Request = new RequestBody(iconId);
        }

        public IObservable<ProfileIconUpdate> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ProfileIconUpdate>();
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
            [SerializeField] private int icon_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int iconId)
            {
                this.icon_id = iconId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            /// <summary>
            /// Declares no fields, so JsonUtility maps nothing beyond the base type's fields from
            /// the data object.
            /// </summary>
            [Serializable]
            public class BasicData : ResponseDataBase
            {
            }
        }
    }
}
