/*
 * Reports an expedition as completed, optionally flagged as halted, and parses the rewards the
 * server returns. The constructor builds a RequestBody from the expedition id and halt flag, and
 * SetResponseBody deserializes the reply with JsonUtility. The result is read through
 * ResponseData.Expedition, whose ResultList holds each result's type and reward items.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///遠征完了
    ///<summary>
    public class ExpeditionPatrolCompleted : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the two-argument constructor with zeros, so new ExpeditionPatrolCompleted()
        /// sends expedition_id 0 and is_halt 0.
        /// </summary>
        public ExpeditionPatrolCompleted()
            : this(0, 0)
        {
        }

        /// <summary>
        /// isHalt is an int and is passed through unchanged, so callers choose its value; the
        /// parameterless form sends 0.
        /// </summary>
        public ExpeditionPatrolCompleted(int expeditionId, int isHalt)
        {
            this.ApiName = "expedition_patrol_completed";
            this.Request = new RequestBody(expeditionId, isHalt);
        }

        public IObservable<ExpeditionPatrolCompleted> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ExpeditionPatrolCompleted>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data returns the BasicData-typed field, so this cast always matches its type.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            /// <summary>
            /// These fields are serialized under their snake_case names alongside api, so the names
            /// must match the keys the server reads.
            /// </summary>
            [SerializeField] private int expedition_id;
            [SerializeField] private int is_halt;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int expeditionId, int isHalt)
            {
                this.expedition_id = expeditionId;
                this.is_halt = isHalt;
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
                public class ExpeditionData
                {
                    [Serializable]
                    public class ResultData
                    {
                        [SerializeField] private int type;
                        /// <summary>
                        /// Each result carries its own reward_list, so one completion can yield
                        /// several groups of rewards, one per ResultData.
                        /// </summary>
                        [SerializeField] private Common.ItemData[] reward_list;
                        public int Type { get{return this.type;} }
                        public Common.ItemData[] RewardList { get{return this.reward_list;} }
                    }

                    [SerializeField] private int id;
                    [SerializeField] private int fleet_id;
                    [SerializeField] private ResultData[] result_list;
                    public int Id { get{return this.id;} }
                    public int FleetId { get{return this.fleet_id;} }
                    public ResultData[] ResultList { get{return this.result_list;} }
                }

                [SerializeField] private ExpeditionData expedition;
                public ExpeditionData Expedition { get{return this.expedition;} }
            }
        }
    }
}
