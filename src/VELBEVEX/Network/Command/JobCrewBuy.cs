/*
 * Sends a "job_crew_buy" request naming a town, slot and crew, and parses the reply into the
 * player's currency and ration plus one crew record. The three ids travel only through the
 * constructor into RequestBody fields, so a command is fixed once built. After the response
 * arrives, SetResponseBody deserializes it with JsonUtility and stores it twice: untyped in
 * ResponseBase and cast to BasicData in ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///兵員雇用
    ///<summary>
    public class JobCrewBuy : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public JobCrewBuy()
            : this(0, 0, 0)
        {
        }

        /// <summary>
        /// For example new JobCrewBuy(3, 1, 42) yields a request whose town_id is 3, slot_id 1 and
        /// crew_id 42; the argument order matters, since all three are int and a swap compiles
        /// silently.
        /// </summary>
        public JobCrewBuy(int townId, int slotId, int crewId)
        {
            this.ApiName = "job_crew_buy";
            this.Request = new RequestBody(townId, slotId, crewId);
        }

        public IObservable<JobCrewBuy> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<JobCrewBuy>();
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
            [SerializeField] private int slot_id;
            [SerializeField] private int crew_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int townId, int slotId, int crewId)
            {
                this.town_id = townId;
                this.slot_id = slotId;
                this.crew_id = crewId;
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
                    [SerializeField] private Common.ItemData ration;
                    public int Currency { get{return this.currency;} }
                    public Common.ItemData Ration { get{return this.ration;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// Read from the update_crew key, which matches the field name rather than the
                /// property name UpdateCrew, because JsonUtility maps by field name.
                /// </summary>
                [SerializeField] private Common.CrewData update_crew;
                public PlayerData Player { get{return this.player;} }
                public Common.CrewData UpdateCrew { get{return this.update_crew;} }
            }
        }
    }
}
