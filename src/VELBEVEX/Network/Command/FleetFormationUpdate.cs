/*
 * Wraps the "fleet_formation_update" call. The constructor stores a fleet id and a formation id,
 * both int, in a serializable request body. SetResponseBody parses the reply with Unity's
 * JsonUtility into update_fleet, which carries the fleet's id and formation id. The result is kept
 * as ResponseBase and, typed, as ResponseData, which is null before a reply is set.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦隊陣形更新
    ///<summary>
    public class FleetFormationUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public FleetFormationUpdate()
            : this(0, 0)
        {
        }

        /// <summary>
        /// Both ids are int, so swapping them still compiles; RequestBody receives them fleet
        /// first, formation second.
        /// </summary>
        public FleetFormationUpdate(int fleetId, int formationId)
        {
            this.ApiName = "fleet_formation_update";
            this.Request = new RequestBody(fleetId, formationId);
        }

        public IObservable<FleetFormationUpdate> OnRequestAsObservable()
        {
            // Passing FleetFormationUpdate as the type argument gives subscribers this command
            // with its typed ResponseData.
            return this.OnRequestAsObservable<FleetFormationUpdate>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The Data getter hands back the BasicData field, so the cast yields that object or
            // null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int fleet_id;
            [SerializeField] private int formation_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int fleetId, int formationId)
            {
                this.fleet_id = fleetId;
                this.formation_id = formationId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// A value of any other ResponseDataBase subtype becomes null through the as-cast.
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
                    /// The response uses the same key name, formation_id, that the request body
                    /// sends.
                    /// </summary>
                    [SerializeField] private int formation_id;
                    public int Id { get{return this.id;} }
                    public int FormationId { get{return this.formation_id;} }
                }

                [SerializeField] private UpdateFleetData update_fleet;
                public UpdateFleetData UpdateFleet { get{return this.update_fleet;} }
            }
        }
    }
}
