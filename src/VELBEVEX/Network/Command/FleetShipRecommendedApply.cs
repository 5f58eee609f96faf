/*
 * Wraps the "fleet_ship_recommended_apply" call. The constructor stores one ship id with an array
 * of crew ids and an array of parts ids in a serializable request body. SetResponseBody parses the
 * reply with Unity's JsonUtility into update_ship, which carries the ship's id and both arrays in
 * one entry. The result is kept as ResponseBase and as the typed ResponseData, which is null until
 * the reply is set.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船おすすめ配置適用
    ///<summary>
    public class FleetShipRecommendedApply : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Both lists start as empty arrays rather than null.
        /// </summary>
        public FleetShipRecommendedApply()
            : this(0, new long[0], new long[0])
        {
        }

        /// <summary>
        /// crewIds and partsIds share a type, so swapping them compiles; RequestBody takes them in
        /// the same order, crew first.
        /// </summary>
        public FleetShipRecommendedApply(long shipId, long[] crewIds, long[] partsIds)
        {
            this.ApiName = "fleet_ship_recommended_apply";
            this.Request = new RequestBody(shipId, crewIds, partsIds);
        }

        public IObservable<FleetShipRecommendedApply> OnRequestAsObservable()
        {
            // The typed stream lets subscribers read UpdateShip without a cast.
            return this.OnRequestAsObservable<FleetShipRecommendedApply>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Since Data returns the field declared as BasicData, this cast sees only that object
            // or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private long ship_id;
            [SerializeField] private long[] crew_ids;
            [SerializeField] private long[] parts_ids;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, long[] crewIds, long[] partsIds)
            {
                this.ship_id = shipId;
                // Both arrays are stored by reference, so changes the caller makes to them
                // afterwards show up in this body.
                this.crew_ids = crewIds;
                this.parts_ids = partsIds;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Assigning any other ResponseDataBase subtype stores null through the as-cast.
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
                    /// The crew and parts arrays come back together in this one entry, each parsed
                    /// from its own key.
                    /// </summary>
                    [SerializeField] private long[] crew_ids;
                    [SerializeField] private long[] parts_ids;
                    public long Id { get{return this.id;} }
                    public long[] CrewIds { get{return this.crew_ids;} }
                    public long[] PartsIds { get{return this.parts_ids;} }
                }

                [SerializeField] private UpdateShipData update_ship;
                public UpdateShipData UpdateShip { get{return this.update_ship;} }
            }
        }
    }
}
