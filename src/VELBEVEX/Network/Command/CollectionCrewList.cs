/*
 * Requests one page of the crew collection (兵員図鑑) and parses the crew master entries for that page
 * along with the counts needed to page through them. The request carries only a page number. The
 * reply gives a total quantity, the player's count, a page quantity and the entry list, where each
 * entry extends Common.CrewMasterData with an owned flag and a description. Callers can either
 * read ResponseData after SetResponseBody or subscribe through OnRequestAsObservable, which passes
 * this command's own type to the base.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///兵員図鑑一覧取得
    ///<summary>
    public class CollectionCrewList : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody has run.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Requests page 0.
        /// </summary>
        public CollectionCrewList()
            : this(0)
        {
        }

        public CollectionCrewList(int page)
        {
            this.ApiName = "collection_crew_list";
            this.Request = new RequestBody(page);
        }

        /// <summary>
        /// Passes this class as the type argument to the base generic overload, so subscribers get
        /// a CollectionCrewList without casting.
        /// </summary>
        public IObservable<CollectionCrewList> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<CollectionCrewList>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast succeeds on any non-null value, since Data returns the BasicData-typed
            // field.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            /// <summary>
            /// The only key this request sends besides api. The parameterless path sends 0.
            /// </summary>
            [SerializeField] private int page;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int page)
            {
                this.page = page;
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
                public class CrewMasterData : Common.CrewMasterData
                {
                    [SerializeField] private bool is_possession;
                    [SerializeField] private string description;
                    public bool IsPossession { get{return this.is_possession;} }
                    public string Description { get{return this.description;} }
                }

                /// <summary>
                /// total_crew_quantity, player_crew_count and page_quantity are independent ints
                /// from the server. Nothing here checks them against the length of
                /// crew_master_list.
                /// </summary>
                [SerializeField] private int total_crew_quantity;
                [SerializeField] private int player_crew_count;
                [SerializeField] private int page_quantity;
                [SerializeField] private CrewMasterData[] crew_master_list;
                public int TotalCrewQuantity { get{return this.total_crew_quantity;} }
                public int PlayerCrewCount { get{return this.player_crew_count;} }
                public int PageQuantity { get{return this.page_quantity;} }
                public CrewMasterData[] CrewMasterList { get{return this.crew_master_list;} }
            }
        }
    }
}
