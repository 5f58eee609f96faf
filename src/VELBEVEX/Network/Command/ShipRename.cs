/*
 * Sends ship_rename with a ship id and a new name. SetResponseBody reads back the ship name the
 * server returns into ResponseData.ShipName. ResponseData is null until that has happened.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船名変更
    ///<summary>
    public class ShipRename : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The default uses ship id 0 and an empty string, so the name field is never null for this
        /// constructor.
        /// </summary>
        public ShipRename()
            : this(0, string.Empty)
        {
        }

        public ShipRename(long shipId, string name)
        {
            this.ApiName = "ship_rename";
            this.Request = new RequestBody(shipId, name);
        }

        public IObservable<ShipRename> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipRename>();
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
            [SerializeField] private long ship_id;
            [SerializeField] private string name;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, string name)
            {
                this.ship_id = shipId;
                // The name is stored exactly as passed; no trimming, length check or null check is
                // done here.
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
                /// The reply name is its own field, so the value shown after renaming can be the
                /// one the server returned rather than the one requested.
                /// </summary>
                [SerializeField] private string ship_name;
                public string ShipName { get{return this.ship_name;} }
            }
        }
    }
}
