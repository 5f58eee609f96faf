/*
 * Wraps the "fleet_crew_update" call. The constructor stores a ship id, a slot id and a crew id in
 * a serializable request body. SetResponseBody parses the reply with Unity's JsonUtility. The
 * reply carries the same ship shape twice, before_ship and after_ship, so a caller can compare
 * crew_ids across the change. ResponseData refers to the parsed data and is null until the reply
 * is set.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///兵員配置更新
    ///<summary>
    public class FleetCrewUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public FleetCrewUpdate()
            : this(0, 0, 0)
        {
        }

        /// <summary>
        /// shipId and crewId are long while slotId is int; the parameterless constructor passes 0
        /// for all three.
        /// </summary>
        public FleetCrewUpdate(long shipId, int slotId, long crewId)
        {
            this.ApiName = "fleet_crew_update";
            this.Request = new RequestBody(shipId, slotId, crewId);
        }

        public IObservable<FleetCrewUpdate> OnRequestAsObservable()
        {
            // The stream is typed as this command so BeforeShip and AfterShip are reachable
            // without a cast.
            return this.OnRequestAsObservable<FleetCrewUpdate>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Since Data returns the BasicData field, this cast cannot meet a different subtype.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private long ship_id;
            [SerializeField] private int slot_id;
            [SerializeField] private long crew_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, int slotId, long crewId)
            {
                this.ship_id = shipId;
                this.slot_id = slotId;
                this.crew_id = crewId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Assigning a ResponseDataBase that is not a BasicData stores null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class ShipData
                {
                    [SerializeField] private long id;
                    [SerializeField] private long[] crew_ids;
                    public long Id { get{return this.id;} }
                    public long[] CrewIds { get{return this.crew_ids;} }
                }

                /// <summary>
                /// Both keys parse into the same ShipData type, and each holds its own crew_ids
                /// array.
                /// </summary>
                [SerializeField] private ShipData before_ship;
                [SerializeField] private ShipData after_ship;
                public ShipData BeforeShip { get{return this.before_ship;} }
                public ShipData AfterShip { get{return this.after_ship;} }
            }
        }
    }
}
