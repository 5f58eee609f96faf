/*
 * Sends a "job_crew_update" request for a town, with an item type, an ingot amount and a ticket
 * quantity. It parses back the player's ingot and ticket, a crew list, and list_update_time and
 * list_update_ingot. As in the other commands, the constructor fixes ApiName and RequestBody, and
 * SetResponseBody deserializes the reply with JsonUtility into ResponseBase and the typed
 * ResponseData. The response mirrors JobCrewList but has no released_country_ids or
 * list_update_ticket.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///雇用兵員一覧更新
    ///<summary>
    public class JobCrewUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public JobCrewUpdate()
            : this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// All four arguments are int and are copied positionally into town_id, item_type, ingot
        /// and ticket_quantity. For example (5, 2, 100, 0) sends town_id 5, item_type 2, ingot 100
        /// and ticket_quantity 0, so a swapped argument compiles but sends the wrong values.
        /// </summary>
        public JobCrewUpdate(int townId, int itemType, int ingot, int ticketQuantity)
        {
            this.ApiName = "job_crew_update";
            this.Request = new RequestBody(townId, itemType, ingot, ticketQuantity);
        }

        public IObservable<JobCrewUpdate> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<JobCrewUpdate>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int town_id;
            [SerializeField] private int item_type;
            [SerializeField] private int ingot;
            [SerializeField] private int ticket_quantity;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int townId, int itemType, int ingot, int ticketQuantity)
            {
                this.town_id = townId;
                this.item_type = itemType;
                this.ingot = ingot;
                this.ticket_quantity = ticketQuantity;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter's as-cast stores null for any ResponseDataBase that is not this
            /// BasicData.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    [SerializeField] private Common.ItemData ticket;
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData Ticket { get{return this.ticket;} }
                }

                /// <summary>
                /// Declared separately from JobCrewList's CrewData even though the fields match, so
                /// the two types are not interchangeable.
                /// </summary>
                [Serializable]
                public class CrewData : Common.CrewMasterData
                {
                    [SerializeField] private int slot_id;
                    [SerializeField] private int currency;
                    [SerializeField] private Common.ItemData ration;
                    public int SlotId { get{return this.slot_id;} }
                    public int Currency { get{return this.currency;} }
                    public Common.ItemData Ration { get{return this.ration;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private CrewData[] crew_list;
                [SerializeField] private long list_update_time;
                [SerializeField] private int list_update_ingot;
                public PlayerData Player { get{return this.player;} }
                public CrewData[] CrewList { get{return this.crew_list;} }
                public long ListUpdateTime { get{return this.list_update_time;} }
                public int ListUpdateIngot { get{return this.list_update_ingot;} }
            }
        }
    }
}
