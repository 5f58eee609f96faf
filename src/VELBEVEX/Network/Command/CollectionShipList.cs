/*
 * Requests one page of the ship collection (艦船図鑑) and parses that page's ship master entries with
 * the counts used for paging. The request carries only a page number. The reply gives a total ship
 * quantity, the player's count, a page quantity and the entry list, whose entries extend
 * Common.ShipMasterData with an owned flag, a max_status int array and a description. As with the
 * crew list, callers read ResponseData after SetResponseBody, or subscribe via
 * OnRequestAsObservable typed to this command.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船図鑑一覧取得
    ///<summary>
    public class CollectionShipList : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody parses a reply.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Requests page 0.
        /// </summary>
        public CollectionShipList()
            : this(0)
        {
        }

        public CollectionShipList(int page)
        {
            this.ApiName = "collection_ship_list";
            this.Request = new RequestBody(page);
        }

        /// <summary>
        /// Forwards to the base generic overload with CollectionShipList as the type argument, so
        /// subscribers receive this concrete type.
        /// </summary>
        public IObservable<CollectionShipList> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<CollectionShipList>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast passes through null when the reply had no data, and never fails otherwise.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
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
                public class ShipMasterData : Common.ShipMasterData
                {
                    [SerializeField] private bool is_possession;
                    /// <summary>
                    /// Parsed as a bare int array. Each index's meaning is not set in this class.
                    /// </summary>
                    [SerializeField] private int[] max_status;
                    [SerializeField] private string description;
                    public bool IsPossession { get{return this.is_possession;} }
                    public int[] MaxStatus { get{return this.max_status;} }
                    public string Description { get{return this.description;} }
                }

                /// <summary>
                /// The count fields arrive apart from the list, and nothing here checks them
                /// against ship_master_list.Length.
                /// </summary>
                [SerializeField] private int total_ship_quantity;
                [SerializeField] private int player_ship_count;
                [SerializeField] private int page_quantity;
                [SerializeField] private ShipMasterData[] ship_master_list;
                public int TotalShipQuantity { get{return this.total_ship_quantity;} }
                public int PlayerShipCount { get{return this.player_ship_count;} }
                public int PageQuantity { get{return this.page_quantity;} }
                public ShipMasterData[] ShipMasterList { get{return this.ship_master_list;} }
            }
        }
    }
}
