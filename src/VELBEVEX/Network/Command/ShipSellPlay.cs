/*
 * Sells ships via ship_sell_play. The request carries an array of ship ids. The reply lists the
 * sold ship ids and the player's resulting currency and exchange points. ResponseData becomes
 * available after SetResponseBody parses the server's JSON.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船売却
    ///<summary>
    public class ShipSellPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Defaults to an empty id array rather than null.
        /// </summary>
        public ShipSellPlay()
            : this(new long[0])
        {
        }

        public ShipSellPlay(long[] shipIds)
        {
            this.ApiName = "ship_sell_play";
            this.Request = new RequestBody(shipIds);
        }

        public IObservable<ShipSellPlay> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipSellPlay>();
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
            [SerializeField] private long[] ship_ids;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long[] shipIds)
            {
                // The array reference is kept as given, so later edits to the caller's array alter
                // this request body. Duplicates or an empty array pass through unchanged.
                this.ship_ids = shipIds;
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
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int currency;
                    [SerializeField] private int exchange_point;
                    public int Currency { get{return this.currency;} }
                    public int ExchangePoint { get{return this.exchange_point;} }
                }

                /// <summary>
                /// Sold ids come back as their own array, which can be compared with the requested
                /// ids.
                /// </summary>
                [SerializeField] private long[] sell_ship_ids;
                [SerializeField] private PlayerData player;
                public long[] SellShipIds { get{return this.sell_ship_ids;} }
                public PlayerData Player { get{return this.player;} }
            }
        }
    }
}
