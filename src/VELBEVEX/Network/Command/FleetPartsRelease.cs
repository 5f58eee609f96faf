/*
 * Wraps the "fleet_parts_release" call for one ship. The constructor stores a long ship id in a
 * serializable request body. SetResponseBody parses the reply with Unity's JsonUtility into
 * update_ship, which holds the ship's id and its parts id array. It has the same shape as
 * FleetCrewRelease, with parts_ids in place of crew_ids, and ResponseData stays null until the
 * reply is set.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艤装全解除
    ///<summary>
    public class FleetPartsRelease : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public FleetPartsRelease()
            : this(0)
        {
        }

        /// <summary>
        /// The 0 from the parameterless constructor widens to a long.
        /// </summary>
        public FleetPartsRelease(long shipId)
        {
            this.ApiName = "fleet_parts_release";
            this.Request = new RequestBody(shipId);
        }

        public IObservable<FleetPartsRelease> OnRequestAsObservable()
        {
            // The typed stream lets subscribers read UpdateShip.PartsIds without casting.
            return this.OnRequestAsObservable<FleetPartsRelease>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data returns the field declared as BasicData, so this cast passes only that object
            // or null.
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
            /// The as-cast stores null for any value that is not a BasicData.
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
                    /// Parsed from the parts_ids key; the getter returns this array without copying
                    /// it.
                    /// </summary>
                    [SerializeField] private long[] parts_ids;
                    public long Id { get{return this.id;} }
                    public long[] PartsIds { get{return this.parts_ids;} }
                }

                [SerializeField] private UpdateShipData update_ship;
                public UpdateShipData UpdateShip { get{return this.update_ship;} }
            }
        }
    }
}
