/*
 * Wraps the "fleet_recommended_apply" call. The constructor stores a fleet id and an array of ship
 * ids in a serializable request body. SetResponseBody parses the reply with Unity's JsonUtility
 * into update_fleet, which holds the fleet's id and its ship id array. The parsed object is kept
 * as ResponseBase and as the typed ResponseData, which stays null until the reply is set.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦隊おすすめ編成適用
    ///<summary>
    public class FleetRecommendedApply : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless constructor passes an empty array, not null, so ship_ids starts as a
        /// zero-length list.
        /// </summary>
        public FleetRecommendedApply()
            : this(0, new long[0])
        {
        }

        public FleetRecommendedApply(int fleetId, long[] shipIds)
        {
            this.ApiName = "fleet_recommended_apply";
            this.Request = new RequestBody(fleetId, shipIds);
        }

        public IObservable<FleetRecommendedApply> OnRequestAsObservable()
        {
            // The stream is typed as this command so UpdateFleet is readable directly.
            return this.OnRequestAsObservable<FleetRecommendedApply>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data returns the field declared as BasicData, so this cast cannot meet a different
            // subtype.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int fleet_id;
            [SerializeField] private long[] ship_ids;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int fleetId, long[] shipIds)
            {
                this.fleet_id = fleetId;
                // The caller's array is stored by reference, not copied, so later changes to it
                // show up in this body.
                this.ship_ids = shipIds;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Any value that is not a BasicData is stored as null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class UpdateFleetData
                {
                    [SerializeField] private int id;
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
