/*
 * Asks the server to evolve one ship and exposes the result. The constructor sends the long ship
 * id. OnRequestAsObservable gives a stream typed to this command. SetResponseBody parses the JSON
 * with JsonUtility into ResponseBase and ResponseData. The reply holds the evolved ship as a full
 * record and an id-and-state list of ships.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船進化
    ///<summary>
    public class ShipEvolutionPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the main constructor, so the request carries ship id 0.
        /// </summary>
        public ShipEvolutionPlay()
            : this(0)
        {
        }

        public ShipEvolutionPlay(long shipId)
        {
            this.ApiName = "ship_evolution_play";
            // The id goes into the request unchanged.
            this.Request = new RequestBody(shipId);
        }

        /// <summary>
        /// Uses this class as the type argument, so subscribers receive a ShipEvolutionPlay
        /// directly.
        /// </summary>
        public IObservable<ShipEvolutionPlay> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipEvolutionPlay>();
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
            /// The setter's as stores null for any value that is not a BasicData.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// Inside BasicData the bare name ShipData resolves to this class, which is why
                /// evolution_ship names Common.ShipData explicitly.
                /// </summary>
                [Serializable]
                public class ShipData
                {
                    [SerializeField] private long id;
                    [SerializeField] private int state;
                    public long Id { get{return this.id;} }
                    public int State { get{return this.state;} }
                }

                [SerializeField] private Common.ShipData evolution_ship;
                /// <summary>
                /// Each entry gives only an id and a state, the same shape as the entries of
                /// ShipEvolutionList.
                /// </summary>
                [SerializeField] private ShipData[] ship_list;
                public Common.ShipData EvolutionShip { get{return this.evolution_ship;} }
                public ShipData[] ShipList { get{return this.ship_list;} }
            }
        }
    }
}
