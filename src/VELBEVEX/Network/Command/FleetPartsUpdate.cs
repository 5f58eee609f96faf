/*
 * Wraps the "fleet_parts_update" call. The constructor stores a ship id, a slot id and a parts id
 * in a serializable request body. SetResponseBody parses the reply with Unity's JsonUtility into
 * before_ship and after_ship, each holding the ship's id and parts_ids. The shape matches
 * FleetCrewUpdate, with parts in place of crew. ResponseData is null until the reply is set.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艤装配置更新
    ///<summary>
    public class FleetPartsUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public FleetPartsUpdate()
            : this(0, 0, 0)
        {
        }

        /// <summary>
        /// shipId and partsId are long while slotId is int; the arguments reach RequestBody in the
        /// same order.
        /// </summary>
        public FleetPartsUpdate(long shipId, int slotId, long partsId)
        {
            this.ApiName = "fleet_parts_update";
            this.Request = new RequestBody(shipId, slotId, partsId);
        }

        public IObservable<FleetPartsUpdate> OnRequestAsObservable()
        {
            // Typing the stream as FleetPartsUpdate keeps BeforeShip and AfterShip reachable
            // without a cast.
            return this.OnRequestAsObservable<FleetPartsUpdate>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Because Data returns the BasicData field, the cast sees that object or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private long ship_id;
            [SerializeField] private int slot_id;
            [SerializeField] private long parts_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, int slotId, long partsId)
            {
                this.ship_id = shipId;
                this.slot_id = slotId;
                this.parts_id = partsId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The as-cast turns any other ResponseDataBase subtype into null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class ShipData
                {
                    [SerializeField] private long id;
                    [SerializeField] private long[] parts_ids;
                    public long Id { get{return this.id;} }
                    public long[] PartsIds { get{return this.parts_ids;} }
                }

                /// <summary>
                /// Both keys parse into ShipData, and each gets its own parts_ids array.
                /// </summary>
                [SerializeField] private ShipData before_ship;
                [SerializeField] private ShipData after_ship;
                public ShipData BeforeShip { get{return this.before_ship;} }
                public ShipData AfterShip { get{return this.after_ship;} }
            }
        }
    }
}
