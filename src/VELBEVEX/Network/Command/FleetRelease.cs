/*
 * Wraps the "fleet_release" call. The constructor stores only a fleet id in a serializable request
 * body. SetResponseBody parses the reply with Unity's JsonUtility into update_fleet, which holds
 * the fleet's id and ship_ids. This is the same shape FleetRecommendedApply returns, but declared
 * as its own type. ResponseData is null until the reply is set.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦隊解散
    ///<summary>
    public class FleetRelease : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public FleetRelease()
            : this(0)
        {
        }

        /// <summary>
        /// The parameterless constructor sends fleet id 0.
        /// </summary>
        public FleetRelease(int fleetId)
        {
            this.ApiName = "fleet_release";
            this.Request = new RequestBody(fleetId);
        }

        public IObservable<FleetRelease> OnRequestAsObservable()
        {
            // Passing FleetRelease as the type argument keeps the stream typed as this command.
            return this.OnRequestAsObservable<FleetRelease>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The Data getter returns the BasicData field, so this cast yields that object or
            // null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int fleet_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int fleetId)
            {
                this.fleet_id = fleetId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The as-cast stores null for any non-BasicData value.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class UpdateFleetData
                {
                    [SerializeField] private int id;
                    /// <summary>
                    /// The getter returns the parsed ship_ids array without copying it.
                    /// </summary>
                    [SerializeField] private long[] ship_ids;
                    public int Id { get{return this.id;} }
                    public long[] ShipIds { get{return this.ship_ids;} }
                }

                [SerializeField] private UpdateFleetData update_fleet;
                public UpdateFleetData UpdateFleet { get{return this.update_fleet;} }
            }
        }
    }
}
