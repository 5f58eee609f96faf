/*
 * Wraps the "fleet_crew_release" call for one ship. The constructor stores a ship id in a
 * serializable request body; the ship id is a long, while factory and fleet ids are int.
 * SetResponseBody parses the reply with Unity's JsonUtility into update_ship, which holds the
 * ship's id and its crew id array. The parsed object is kept as ResponseBase and as the typed
 * ResponseData, which stays null until then.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///兵員全解任
    ///<summary>
    public class FleetCrewRelease : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public FleetCrewRelease()
            : this(0)
        {
        }

        /// <summary>
        /// The parameterless constructor's 0 widens to a long here.
        /// </summary>
        public FleetCrewRelease(long shipId)
        {
            this.ApiName = "fleet_crew_release";
            this.Request = new RequestBody(shipId);
        }

        public IObservable<FleetCrewRelease> OnRequestAsObservable()
        {
            // Typing the stream as FleetCrewRelease lets subscribers read UpdateShip directly.
            return this.OnRequestAsObservable<FleetCrewRelease>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data returns the field declared as BasicData, so this cast sees only that object or
            // null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private long ship_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId)
            {
                this.ship_id = shipId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The as-cast turns any non-BasicData value into null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class UpdateShipData
                {
                    [SerializeField] private long id;
                    /// <summary>
                    /// The getter returns the parsed array itself, without copying it.
                    /// </summary>
                    [SerializeField] private long[] crew_ids;
                    public long Id { get{return this.id;} }
                    public long[] CrewIds { get{return this.crew_ids;} }
                }

                [SerializeField] private UpdateShipData update_ship;
                public UpdateShipData UpdateShip { get{return this.update_ship;} }
            }
        }
    }
}
