/*
 * Reports to the server that rebuilding a facility has finished, sending facility_id and level. It
 * parses back the facility's updated state, the new total level and image, contents the rebuild
 * released, released countries and contents released by revival. The default constructor sends 0
 * for both values. SetResponseBody must run on the reply before ResponseData is read; until then
 * it is null.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///母港施設再建完了
    ///<summary>
    public class HomeportRebuildCompleted : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the two-argument constructor with 0, 0, so callers that skip the arguments
        /// send facility 0 at level 0.
        /// </summary>
        public HomeportRebuildCompleted()
            : this(0, 0)
        {
        }

        /// <summary>
        /// facilityId comes first and level second. Both are plain ints, so swapping them compiles
        /// but sends the wrong values.
        /// </summary>
        public HomeportRebuildCompleted(int facilityId, int level)
        {
            this.ApiName = "homeport_rebuild_completed";
            this.Request = new RequestBody(facilityId, level);
        }

        public IObservable<HomeportRebuildCompleted> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<HomeportRebuildCompleted>();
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
            [SerializeField] private int facility_id;
            [SerializeField] private int level;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int facilityId, int level)
            {
                // The fields are written only in this constructor and have no accessors, so the
                // request cannot be changed after construction.
                this.facility_id = facilityId;
                this.level = level;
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
                public class UpdateFacilityData
                {
                    [SerializeField] private int id;
                    [SerializeField] private int image_id;
                    [SerializeField] private int level;
                    [SerializeField] private int max_level;
                    [SerializeField] private int state;
                    [SerializeField] private CommonTown.RebuildData rebuild;
                    [SerializeField] private CommonTown.NextContentData[] next_content_list;
                    public int Id { get{return this.id;} }
                    public int ImageId { get{return this.image_id;} }
                    public int Level { get{return this.level;} }
                    public int MaxLevel { get{return this.max_level;} }
                    public int State { get{return this.state;} }
                    public CommonTown.RebuildData Rebuild { get{return this.rebuild;} }
                    public CommonTown.NextContentData[] NextContentList { get{return this.next_content_list;} }
                }

                [Serializable]
                public class RebuildReleasedContentData : CommonTown.ContentData
                {
                    [SerializeField] private string completed_message;
                    public string CompletedMessage { get{return this.completed_message;} }
                }

                [Serializable]
                public class ReleasedCountryData
                {
                    [SerializeField] private int town_id;
                    [SerializeField] private int revival_rate;
                    public int TownId { get{return this.town_id;} }
                    public int RevivalRate { get{return this.revival_rate;} }
                }

                /// <summary>
                /// These are separate keys from Homeport's total_level and image_id, so code
                /// reading this reply must use the update_ names.
                /// </summary>
                [SerializeField] private int update_total_level;
                [SerializeField] private int update_image_id;
                [SerializeField] private UpdateFacilityData update_facility;
                [SerializeField] private RebuildReleasedContentData[] rebuild_released_content_list;
                [SerializeField] private ReleasedCountryData[] released_country_list;
                [SerializeField] private CommonTown.ContentData[] revival_released_content_list;
                public int UpdateTotalLevel { get{return this.update_total_level;} }
                public int UpdateImageId { get{return this.update_image_id;} }
                public UpdateFacilityData UpdateFacility { get{return this.update_facility;} }
                public RebuildReleasedContentData[] RebuildReleasedContentList { get{return this.rebuild_released_content_list;} }
                public ReleasedCountryData[] ReleasedCountryList { get{return this.released_country_list;} }
                public CommonTown.ContentData[] RevivalReleasedContentList { get{return this.revival_released_content_list;} }
            }
        }
    }
}
