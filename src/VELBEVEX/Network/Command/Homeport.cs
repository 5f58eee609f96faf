/*
 * Fetches home port state under homeport; nothing but the api block is sent. The reply is parsed
 * into the player's ingot, tickets, primary materials and VIP flags, plus the overall level and
 * image, released countries, the facility list and contents released by revival. Facility entries
 * use the CommonTown rebuild and next-content types, sharing their level, state, rebuild and
 * next-content fields with HomeportRebuildCompleted's UpdateFacilityData. ResponseData is null
 * until SetResponseBody has parsed a reply.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///母港情報取得
    ///<summary>
    public class Homeport : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public Homeport()
        {
            this.ApiName = "homeport";
            this.Request = new RequestBody();
        }

        public IObservable<Homeport> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<Homeport>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Stores the parsed body as ResponseBase and its Data as ResponseData. The cast cannot
            // fail, because Data only ever returns a BasicData or null.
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

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    [SerializeField] private Common.ItemData[] ticket_list;
                    [SerializeField] private Common.ItemData[] primary_material_list;
                    [SerializeField] private bool is_vip_shortcut;
                    [SerializeField] private bool is_vip_ship_limitup;
                    [SerializeField] private bool is_vip_fleet_limitup;
                    [SerializeField] private bool is_vip_parts_limitup;
                    [SerializeField] private bool is_vip_crew_limitup;
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData[] TicketList { get{return this.ticket_list;} }
                    public Common.ItemData[] PrimaryMaterialList { get{return this.primary_material_list;} }
                    public bool IsVipShortcut { get{return this.is_vip_shortcut;} }
                    public bool IsVipShipLimitup { get{return this.is_vip_ship_limitup;} }
                    public bool IsVipFleetLimitup { get{return this.is_vip_fleet_limitup;} }
                    public bool IsVipPartsLimitup { get{return this.is_vip_parts_limitup;} }
                    public bool IsVipCrewLimitup { get{return this.is_vip_crew_limitup;} }
                }

                [Serializable]
                public class ReleasedCountryData
                {
                    [SerializeField] private int town_id;
                    [SerializeField] private int revival_rate;
                    public int TownId { get{return this.town_id;} }
                    public int RevivalRate { get{return this.revival_rate;} }
                }

                [Serializable]
                public class FacilityData
                {
                    [SerializeField] private int id;
                    [SerializeField] private string name;
                    [SerializeField] private int image_id;
                    [SerializeField] private int level;
                    [SerializeField] private int max_level;
                    [SerializeField] private int state;
                    [SerializeField] private CommonTown.RebuildData rebuild;
                    [SerializeField] private CommonTown.NextContentData[] next_content_list;
                    public int Id { get{return this.id;} }
                    public string Name { get{return this.name;} }
                    public int ImageId { get{return this.image_id;} }
                    public int Level { get{return this.level;} }
                    public int MaxLevel { get{return this.max_level;} }
                    public int State { get{return this.state;} }
                    public CommonTown.RebuildData Rebuild { get{return this.rebuild;} }
                    public CommonTown.NextContentData[] NextContentList { get{return this.next_content_list;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// total_level and image_id are top-level values. HomeportRebuildCompleted returns
                /// their updated counterparts as update_total_level and update_image_id.
                /// </summary>
                [SerializeField] private int total_level;
                [SerializeField] private int image_id;
                [SerializeField] private ReleasedCountryData[] released_country_list;
                [SerializeField] private FacilityData[] facility_list;
                /// <summary>
                /// Uses CommonTown.ContentData, the base type that HomeportRebuildCompleted's
                /// RebuildReleasedContentData extends with a completed message.
                /// </summary>
                [SerializeField] private CommonTown.ContentData[] revival_released_content_list;
                public PlayerData Player { get{return this.player;} }
                public int TotalLevel { get{return this.total_level;} }
                public int ImageId { get{return this.image_id;} }
                public ReleasedCountryData[] ReleasedCountryList { get{return this.released_country_list;} }
                public FacilityData[] FacilityList { get{return this.facility_list;} }
                public CommonTown.ContentData[] RevivalReleasedContentList { get{return this.revival_released_content_list;} }
            }
        }
    }
}
