/*
 * Sells a batch of crew members by id and reports which ids were sold, together with the player's
 * updated worker value. The constructor stores the id array in the request. OnRequestAsObservable
 * forwards to the base generic version to give a typed stream. SetResponseBody fills ResponseData
 * from the reply.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///兵員売却
    ///<summary>
    public class CrewSellPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Passes an empty array rather than null, so the request always holds an array.
        /// </summary>
        public CrewSellPlay()
            : this(new long[0])
        {
        }

        public CrewSellPlay(long[] crewIds)
        {
            this.ApiName = "crew_sell_play";
            this.Request = new RequestBody(crewIds);
        }

        public IObservable<CrewSellPlay> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<CrewSellPlay>();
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
            [SerializeField] private long[] crew_ids;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long[] crewIds)
            {
                // The caller's array is stored by reference, so changing it after construction
                // changes what this request holds.
                this.crew_ids = crewIds;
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
                    [SerializeField] private int worker;
                    public int Worker { get{return this.worker;} }
                }

                /// <summary>
                /// The sold ids come back in the response, separate from the ids that were sent.
                /// Nothing here checks that the two sets match.
                /// </summary>
                [SerializeField] private long[] sell_crew_ids;
                [SerializeField] private PlayerData player;
                public long[] SellCrewIds { get{return this.sell_crew_ids;} }
                public PlayerData Player { get{return this.player;} }
            }
        }
    }
}
