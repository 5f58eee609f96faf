/*
 * Starts a facility rebuild and parses what it cost and when it finishes. The request holds the
 * town id, the facility id and a shortcut state code. OnRequestAsObservable exposes the base
 * observable typed as this class. SetResponseBody parses the reply with JsonUtility into player
 * data and the facility's new state. The player part has the ingot value, the ticket used and the
 * primary materials used; the facility part has its id, state and completion time.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///タウン施設再建開始
    ///<summary>
    public class TownRebuildStart : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Defaults all three values, including shortcutState, to 0.
        /// </summary>
        public TownRebuildStart()
            : this(0, 0, 0)
        {
        }

        public TownRebuildStart(int townId, int facilityId, int shortcutState)
        {
            this.ApiName = "town_rebuild_start";
            this.Request = new RequestBody(townId, facilityId, shortcutState);
        }

        public IObservable<TownRebuildStart> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<TownRebuildStart>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Cannot throw; the BasicData or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int town_id;
            [SerializeField] private int facility_id;
            /// <summary>
            /// Kept as a plain int; its codes are not interpreted in this class.
            /// </summary>
            [SerializeField] private int shortcut_state;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int townId, int facilityId, int shortcutState)
            {
                this.town_id = townId;
                this.facility_id = facilityId;
                this.shortcut_state = shortcutState;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// 'as' yields null for any other ResponseDataBase subtype.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    /// <summary>
                    /// A single ItemData, unlike the material array next to it.
                    /// </summary>
                    [SerializeField] private Common.ItemData use_ticket;
                    [SerializeField] private Common.ItemData[] use_primary_material_list;
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData UseTicket { get{return this.use_ticket;} }
                    public Common.ItemData[] UsePrimaryMaterialList { get{return this.use_primary_material_list;} }
                }

                [Serializable]
                public class FacilityData
                {
                    [SerializeField] private int id;
                    [SerializeField] private int state;
                    [SerializeField] private long complete_time;
                    public int Id { get{return this.id;} }
                    public int State { get{return this.state;} }
                    public long CompleteTime { get{return this.complete_time;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private FacilityData facility;
                public PlayerData Player { get{return this.player;} }
                public FacilityData Facility { get{return this.facility;} }
            }
        }
    }
}
