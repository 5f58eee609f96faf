/*
 * Fetches the "job_crew_list" for one town and parses a crew list together with player balances
 * and the list_update_* values. The town id is fixed in RequestBody by the constructor.
 * SetResponseBody later turns the JSON into ResponseBody via JsonUtility and exposes the payload
 * as ResponseData. Each CrewData extends Common.CrewMasterData with a slot_id, currency and
 * ration, the same field set that JobCrewUpdate's CrewData declares.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///雇用兵員一覧取得
    ///<summary>
    public class JobCrewList : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public JobCrewList()
            : this(0)
        {
        }

        /// <summary>
        /// ApiName and Request are set here and nowhere else in this class, so the town cannot
        /// change after construction; the parameterless constructor chains here with town id 0.
        /// </summary>
        public JobCrewList(int townId)
        {
            this.ApiName = "job_crew_list";
            this.Request = new RequestBody(townId);
        }

        public IObservable<JobCrewList> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<JobCrewList>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast cannot fail because ResponseBody.Data returns its own BasicData field, so
            // ResponseData and ResponseBase.Data are the same object.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int town_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int townId)
            {
                this.town_id = townId;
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
                    [SerializeField] private int currency;
                    [SerializeField] private int ingot;
                    [SerializeField] private Common.ItemData ticket;
                    [SerializeField] private int crew_rarity;
                    /// <summary>
                    /// Read as a JSON boolean; JsonUtility leaves it false when the key is absent,
                    /// as it leaves the int fields here at 0.
                    /// </summary>
                    [SerializeField] private bool is_vip_rateup;
                    public int Currency { get{return this.currency;} }
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData Ticket { get{return this.ticket;} }
                    public int CrewRarity { get{return this.crew_rarity;} }
                    public bool IsVipRateup { get{return this.is_vip_rateup;} }
                }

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

                /// <summary>
                /// Each field is filled from its snake_case key; JsonUtility matches field names,
                /// so renaming a private field here changes which JSON key it reads.
                /// </summary>
                [SerializeField] private int[] released_country_ids;
                [SerializeField] private PlayerData player;
                [SerializeField] private CrewData[] crew_list;
                /// <summary>
                /// Held as long, unlike the int fields around it, so values beyond the int range
                /// parse without overflow.
                /// </summary>
                [SerializeField] private long list_update_time;
                [SerializeField] private int list_update_ingot;
                [SerializeField] private Common.ItemData list_update_ticket;
                public int[] ReleasedCountryIds { get{return this.released_country_ids;} }
                public PlayerData Player { get{return this.player;} }
                public CrewData[] CrewList { get{return this.crew_list;} }
                public long ListUpdateTime { get{return this.list_update_time;} }
                public int ListUpdateIngot { get{return this.list_update_ingot;} }
                public Common.ItemData ListUpdateTicket { get{return this.list_update_ticket;} }
            }
        }
    }
}
