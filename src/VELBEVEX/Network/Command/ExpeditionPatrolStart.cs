/*
 * Starts an expedition with a chosen fleet and parses the server's updated state. The four int
 * arguments go straight into RequestBody fields named after the wire keys, and SetResponseBody
 * then deserializes the reply with JsonUtility. ResponseData gives the player's ingot and
 * use_ticket, plus the started expedition's fleet, state, completion time, consecutive flag and
 * completed count.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///遠征開始
    ///<summary>
    public class ExpeditionPatrolStart : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with all zeros, so the default command sends expedition_id, fleet_id,
        /// is_consecutive and shortcut_state all as 0.
        /// </summary>
        public ExpeditionPatrolStart()
            : this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// isConsecutive is an int on the request, while the reply's is_consecutive is a bool;
        /// callers pass an int, and the default form sends 0.
        /// </summary>
        public ExpeditionPatrolStart(int expeditionId, int fleetId, int isConsecutive, int shortcutState)
        {
            this.ApiName = "expedition_patrol_start";
            // RequestBody's fields are private and set only in its constructor, so the parameters
            // are fixed once the command is built.
            this.Request = new RequestBody(expeditionId, fleetId, isConsecutive, shortcutState);
        }

        public IObservable<ExpeditionPatrolStart> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ExpeditionPatrolStart>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast matches because Data returns the BasicData-typed field, and no other
            // subtype can be stored there.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int expedition_id;
            [SerializeField] private int fleet_id;
            [SerializeField] private int is_consecutive;
            /// <summary>
            /// Unity serialization picks up these private fields through SerializeField, and their
            /// names, not the constructor parameters, are the keys.
            /// </summary>
            [SerializeField] private int shortcut_state;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int expeditionId, int fleetId, int isConsecutive, int shortcutState)
            {
                this.expedition_id = expeditionId;
                this.fleet_id = fleetId;
                this.is_consecutive = isConsecutive;
                this.shortcut_state = shortcutState;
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
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    [SerializeField] private Common.ItemData use_ticket;
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData UseTicket { get{return this.use_ticket;} }
                }

                [Serializable]
                public class ExpeditionData
                {
                    [SerializeField] private int id;
                    [SerializeField] private int fleet_id;
                    [SerializeField] private int state;
                    /// <summary>
                    /// complete_time is long, matching the same field in ExpeditionPatrolInfo, so
                    /// both replies hold the same range.
                    /// </summary>
                    [SerializeField] private long complete_time;
                    [SerializeField] private bool is_consecutive;
                    [SerializeField] private int completed_count;
                    public int Id { get{return this.id;} }
                    public int FleetId { get{return this.fleet_id;} }
                    public int State { get{return this.state;} }
                    public long CompleteTime { get{return this.complete_time;} }
                    public bool IsConsecutive { get{return this.is_consecutive;} }
                    public int CompletedCount { get{return this.completed_count;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private ExpeditionData expedition;
                public PlayerData Player { get{return this.player;} }
                public ExpeditionData Expedition { get{return this.expedition;} }
            }
        }
    }
}
