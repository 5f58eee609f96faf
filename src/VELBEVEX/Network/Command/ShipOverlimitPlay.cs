/*
 * Sends ship_overlimit_play with a target ship id and the ids of the ships to consume. The reply
 * gives the player's updated currency, the ship's updated overlimit experience, the ids of ships
 * the server reports as used, and the updated ship record. ResponseData is only populated once
 * SetResponseBody has parsed that reply.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船限界突破
    ///<summary>
    public class ShipOverlimitPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The default passes an empty array rather than null, so material_ship_ids always holds an
        /// array for this constructor.
        /// </summary>
        public ShipOverlimitPlay()
            : this(0, new long[0])
        {
        }

        public ShipOverlimitPlay(long shipId, long[] materialShipIds)
        {
            this.ApiName = "ship_overlimit_play";
            this.Request = new RequestBody(shipId, materialShipIds);
        }

        public IObservable<ShipOverlimitPlay> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipOverlimitPlay>();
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
            [SerializeField] private long[] material_ship_ids;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, long[] materialShipIds)
            {
                this.ship_id = shipId;
                // The caller's array is stored by reference, not copied, so changing its elements
                // after construction changes what this request body holds.
                this.material_ship_ids = materialShipIds;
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
                [SerializeField] private int update_currency;
                [SerializeField] private int update_overlimit_exp;
                /// <summary>
                /// Used ship ids come back separately from the request, so callers can read the
                /// consumed set from the reply rather than from what they sent.
                /// </summary>
                [SerializeField] private long[] use_ship_ids;
                [SerializeField] private Common.ShipData update_ship;
                public int UpdateCurrency { get{return this.update_currency;} }
                public int UpdateOverlimitExp { get{return this.update_overlimit_exp;} }
                public long[] UseShipIds { get{return this.use_ship_ids;} }
                public Common.ShipData UpdateShip { get{return this.update_ship;} }
            }
        }
    }
}
