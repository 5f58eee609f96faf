/*
 * Fetches the list of ships for evolution, each as an id and a state. The request takes no
 * parameters. OnRequestAsObservable gives a stream typed to this command. SetResponseBody parses
 * the reply with JsonUtility and keeps the typed payload in ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船進化一覧取得
    ///<summary>
    public class ShipEvolutionList : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public ShipEvolutionList()
        {
            this.ApiName = "ship_evolution_list";
            // The body has only the api field, so every request carries the same parameters.
            this.Request = new RequestBody();
        }

        /// <summary>
        /// Passes this class to the generic base method, so the observable is typed as
        /// ShipEvolutionList.
        /// </summary>
        public IObservable<ShipEvolutionList> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipEvolutionList>();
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

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody()
            {
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Narrowing with as turns a value that is not a BasicData into null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// A local class that holds only id and state; inside BasicData the bare name
                /// ShipData resolves here, so Common.ShipData has to be written out in full.
                /// </summary>
                [Serializable]
                public class ShipData
                {
                    /// <summary>
                    /// A long, the same type the other evolution commands take as their ship id.
                    /// </summary>
                    [SerializeField] private long id;
                    [SerializeField] private int state;
                    public long Id { get{return this.id;} }
                    public int State { get{return this.state;} }
                }

                [SerializeField] private ShipData[] ship_list;
                public ShipData[] ShipList { get{return this.ship_list;} }
            }
        }
    }
}
