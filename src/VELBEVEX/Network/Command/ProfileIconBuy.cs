/*
 * Buys a profile icon by id with the profile_icon_buy api. The id goes into RequestBody.
 * SetResponseBody parses the reply into ResponseBody and exposes it as ResponseData, which reports
 * the player's ingot total and the icon's id.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プロフィールアイコン購入
    ///<summary>
    public class ProfileIconBuy : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Without an argument the request carries icon id 0.
        /// </summary>
        public ProfileIconBuy()
            : this(0)
        {
        }

        public ProfileIconBuy(int iconId)
        {
            this.ApiName = "profile_icon_buy";
            this.Request = new RequestBody(iconId);
        }

        public IObservable<ProfileIconBuy> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ProfileIconBuy>();
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility maps each JSON key to the field of the same name, e.g. player.ingot
            // fills PlayerData.Ingot; a missing key leaves 0.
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
                    /// <summary>
                    /// Holds the ingot total as given in the reply; nothing here subtracts a price
                    /// from an earlier balance.
                    /// </summary>
                    [SerializeField] private int ingot;
                    public int Ingot { get{return this.ingot;} }
                }

                [Serializable]
                public class IconData
                {
                    [SerializeField] private int id;
                    public int Id { get{return this.id;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private IconData icon;
                public PlayerData Player { get{return this.player;} }
                public IconData Icon { get{return this.icon;} }
            }
        }
    }
}
