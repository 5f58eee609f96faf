/*
 * Fetches the state of one town and parses it into typed data. The constructor records the town id
 * in RequestBody. OnRequestAsObservable exposes the base class's observable typed as Town, and
 * SetResponseBody turns the returned JSON into ResponseBody via JsonUtility, storing it as
 * ResponseBase and ResponseData. The reply covers the player's ingot, tickets and VIP flags, and
 * the town's levels, image, crew and expedition counts. It also lists released countries, each
 * facility with its rebuild, next-content and production details, and content released by revival.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///タウン情報取得
    ///<summary>
    public class Town : CommandBase
    {
        /// <summary>
        /// Null until a reply has been parsed.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Uses town id 0, so a bare instance is still a complete command.
        /// </summary>
        public Town()
            : this(0)
        {
        }

        public Town(int townId)
        {
            this.ApiName = "town";
            this.Request = new RequestBody(townId);
        }

        /// <summary>
        /// Fixes the type argument of the generic base method to Town. Subscribers then receive
        /// this class and can read ResponseData without a cast.
        /// </summary>
        public IObservable<Town> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<Town>();
        }

        public override void SetResponseBody(string json)
        {
            // Nested Common and CommonTown types are filled in the same pass, so each must be
            // serializable for its fields to be read.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Cannot throw; yields the BasicData held by the body, or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            /// <summary>
            /// Serialized under its own name; it is the only argument this request carries besides
            /// api.
            /// </summary>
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

            /// <summary>
            /// 'as' stores null for any ResponseDataBase that is not this BasicData.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    /// <summary>
                    /// A single ingot value here, while the shop replies return charge and free
                    /// ingot separately.
                    /// </summary>
                    [SerializeField] private int ingot;
                    /// <summary>
                    /// Tickets reuse Common.ItemData, the same element type as the item lists in
                    /// other replies.
                    /// </summary>
                    [SerializeField] private Common.ItemData[] ticket_list;
                    [SerializeField] private bool is_vip_shortcut;
                    [SerializeField] private bool is_vip_crew_rateup;
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData[] TicketList { get{return this.ticket_list;} }
                    public bool IsVipShortcut { get{return this.is_vip_shortcut;} }
                    public bool IsVipCrewRateup { get{return this.is_vip_crew_rateup;} }
                }

                [Serializable]
                public class ReleasedCountryData
                {
                    /// <summary>
                    /// Declared again under TownRebuildCompleted with the same fields; the two are
                    /// distinct types.
                    /// </summary>
                    [SerializeField] private int town_id;
                    [SerializeField] private int revival_rate;
                    public int TownId { get{return this.town_id;} }
                    public int RevivalRate { get{return this.revival_rate;} }
                }

                [Serializable]
                public class FacilityData
                {
                    [Serializable]
                    public class ProductionData : Common.ItemData
                    {
                        [SerializeField] private int production_quantity;
                        [SerializeField] private int current_quantity;
                        [SerializeField] private bool is_vip_quantityup;
                        /// <summary>
                        /// Stored exactly as received; no conversion happens here.
                        /// </summary>
                        [SerializeField] private long complete_time;
                        public int ProductionQuantity { get{return this.production_quantity;} }
                        public int CurrentQuantity { get{return this.current_quantity;} }
                        public bool IsVipQuantityup { get{return this.is_vip_quantityup;} }
                        public long CompleteTime { get{return this.complete_time;} }
                    }

                    [SerializeField] private int id;
                    [SerializeField] private string name;
                    [SerializeField] private int image_id;
                    [SerializeField] private int level;
                    [SerializeField] private int max_level;
                    /// <summary>
                    /// Raw state code; this class gives its values no meaning.
                    /// </summary>
                    [SerializeField] private int state;
                    [SerializeField] private long info_update_time;
                    /// <summary>
                    /// Rebuild and next-content details use CommonTown types shared with
                    /// TownRebuildCompleted's UpdateFacilityData.
                    /// </summary>
                    [SerializeField] private CommonTown.RebuildData rebuild;
                    [SerializeField] private CommonTown.NextContentData[] next_content_list;
                    /// <summary>
                    /// Every facility object has this field; the reply decides what it contains.
                    /// </summary>
                    [SerializeField] private ProductionData production;
                    public int Id { get{return this.id;} }
                    public string Name { get{return this.name;} }
                    public int ImageId { get{return this.image_id;} }
                    public int Level { get{return this.level;} }
                    public int MaxLevel { get{return this.max_level;} }
                    public int State { get{return this.state;} }
                    public long InfoUpdateTime { get{return this.info_update_time;} }
                    public CommonTown.RebuildData Rebuild { get{return this.rebuild;} }
                    public CommonTown.NextContentData[] NextContentList { get{return this.next_content_list;} }
                    public ProductionData Production { get{return this.production;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private int level;
                [SerializeField] private int total_level;
                [SerializeField] private int image_id;
                /// <summary>
                /// Counts and rarity are plain ints taken straight from the reply.
                /// </summary>
                [SerializeField] private int crew_list_count;
                [SerializeField] private int crew_rarity;
                [SerializeField] private int crew_list_update_time;
                [SerializeField] private int expedition_fleet_count;
                [SerializeField] private int expedition_area_count;
                [SerializeField] private ReleasedCountryData[] released_country_list;
                /// <summary>
                /// Facilities stay in reply order, so finding one by id means scanning the array.
                /// </summary>
                [SerializeField] private FacilityData[] facility_list;
                /// <summary>
                /// Same element type as RevivalReleasedContentList in TownRebuildCompleted's reply.
                /// </summary>
                [SerializeField] private CommonTown.ContentData[] revival_released_content_list;
                public PlayerData Player { get{return this.player;} }
                public int Level { get{return this.level;} }
                public int TotalLevel { get{return this.total_level;} }
                public int ImageId { get{return this.image_id;} }
                public int CrewListCount { get{return this.crew_list_count;} }
                public int CrewRarity { get{return this.crew_rarity;} }
                public int CrewListUpdateTime { get{return this.crew_list_update_time;} }
                public int ExpeditionFleetCount { get{return this.expedition_fleet_count;} }
                public int ExpeditionAreaCount { get{return this.expedition_area_count;} }
                public ReleasedCountryData[] ReleasedCountryList { get{return this.released_country_list;} }
                public FacilityData[] FacilityList { get{return this.facility_list;} }
                public CommonTown.ContentData[] RevivalReleasedContentList { get{return this.revival_released_content_list;} }
            }
        }
    }
}
