/*
 * Fetches the list of profile icons together with the player's ingot total and current icon. The
 * request has no fields beyond api. SetResponseBody parses the reply and exposes ResponseData. Its
 * IconList gives each icon's id, whether the player owns it, whether it is new, and its ingot
 * price.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プロフィールアイコン一覧取得
    ///<summary>
    public class ProfileIconInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public ProfileIconInfo()
        {
            this.ApiName = "profile_icon_info";
            this.Request = new RequestBody();
        }

        public IObservable<ProfileIconInfo> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ProfileIconInfo>();
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility fills each array element of icon_list from the matching JSON object;
            // keys absent from an element leave that field at its default.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data always returns the field typed as BasicData, so this cast only narrows the
            // type.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// JsonUtility works on fields rather than properties, so the Api override keeps its
            /// value in this serialized field.
            /// </summary>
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
            /// The setter keeps a value only if it is a BasicData; anything else leaves data null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    /// <summary>
                    /// The player's current icon id; matching it against IconData.Id locates that
                    /// icon's entry in IconList.
                    /// </summary>
                    [SerializeField] private int icon_id;
                    public int Ingot { get{return this.ingot;} }
                    public int IconId { get{return this.icon_id;} }
                }

                [Serializable]
                public class IconData
                {
                    [SerializeField] private int id;
                    /// <summary>
                    /// Booleans from the reply; a key missing for an entry reads as false.
                    /// </summary>
                    [SerializeField] private bool is_possession;
                    [SerializeField] private bool is_new;
                    /// <summary>
                    /// Price as sent; this class never compares it with Player.Ingot, so any
                    /// affordability check is up to callers.
                    /// </summary>
                    [SerializeField] private int need_ingot;
                    public int Id { get{return this.id;} }
                    public bool IsPossession { get{return this.is_possession;} }
                    public bool IsNew { get{return this.is_new;} }
                    public int NeedIngot { get{return this.need_ingot;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private IconData[] icon_list;
                public PlayerData Player { get{return this.player;} }
                public IconData[] IconList { get{return this.icon_list;} }
            }
        }
    }
}
