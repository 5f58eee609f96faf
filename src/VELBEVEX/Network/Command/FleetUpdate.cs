/*
 * Builds the "fleet_update" request from a fleet id, a slot id and a ship id, and turns the
 * server's JSON reply into typed data. The constructor fills the inherited ApiName and Request.
 * The reply is then passed to SetResponseBody, which parses it with Unity's JsonUtility. It keeps
 * the whole body in ResponseBase and the typed payload in ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦隊編成更新
    ///<summary>
    public class FleetUpdate : CommandBase
    {
        /// <summary>
        /// Only SetResponseBody assigns this, so it stays null until a reply has been parsed.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with zeros, so a bare instance sends fleet 0, slot 0 and ship 0.
        /// </summary>
        public FleetUpdate()
            : this(0, 0, 0)
        {
        }

        public FleetUpdate(int fleetId, int slotId, long shipId)
        {
            this.ApiName = "fleet_update";
            this.Request = new RequestBody(fleetId, slotId, shipId);
        }

        /// <summary>
        /// Fixes the type argument of the inherited generic method to FleetUpdate, so callers get a
        /// stream typed to this command without naming the type.
        /// </summary>
        public IObservable<FleetUpdate> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<FleetUpdate>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast cannot fail because Data returns the data field, which is already declared
            // as BasicData; at most it passes on null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        /// <summary>
        /// JsonUtility writes private fields marked SerializeField under their own names, so these
        /// snake_case names are the JSON keys and renaming one changes the request.
        /// </summary>
        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int fleet_id;
            [SerializeField] private int slot_id;
            /// <summary>
            /// ship_id is a long while fleet_id and slot_id are ints, matching the constructor
            /// parameters.
            /// </summary>
            [SerializeField] private long ship_id;

            /// <summary>
            /// Gives the base type access to the serialized api field, which the constructor never
            /// sets.
            /// </summary>
            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int fleetId, int slotId, long shipId)
            {
                this.fleet_id = fleetId;
                this.slot_id = slotId;
                this.ship_id = shipId;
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
                public class FleetData
                {
                    [SerializeField] private int id;
                    [SerializeField] private long[] ship_ids;
                    public int Id { get{return this.id;} }
                    public long[] ShipIds { get{return this.ship_ids;} }
                }

                /// <summary>
                /// The reply carries two fleet snapshots under before_fleet and after_fleet, each
                /// with an id and an array of ship ids.
                /// </summary>
                [SerializeField] private FleetData before_fleet;
                [SerializeField] private FleetData after_fleet;
                public FleetData BeforeFleet { get{return this.before_fleet;} }
                public FleetData AfterFleet { get{return this.after_fleet;} }
            }
        }
    }
}
