/*
 * Loads tutorial homeport data through tutorial_homeport, sending a progress value, and reads the
 * towns and facilities in the reply. The constructor sets the api name and RequestBody.
 * OnRequestAsObservable offers the request typed as TutorialHomeport. SetResponseBody parses the
 * JSON with JsonUtility into ResponseBody and exposes its data object as ResponseData. Each
 * facility carries its level and max level, a state, rebuild details and a list of next contents,
 * all using the shared CommonTown types.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアル: 母港
    ///<summary>
    public class TutorialHomeport : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Progress defaults to 0 through the one-argument constructor.
        /// </summary>
        public TutorialHomeport()
            : this(0)
        {
        }

        public TutorialHomeport(int progress)
        {
            this.ApiName = "tutorial_homeport";
            this.Request = new RequestBody(progress);
        }

        public IObservable<TutorialHomeport> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<TutorialHomeport>();
        }

        public override void SetResponseBody(string json)
        {
            // Parsing comes before both assignments, so a reply that JsonUtility rejects leaves
            // both properties as they were.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            /// <summary>
            /// Apart from api, this is the only value the request carries, and its field name is
            /// the JSON key.
            /// </summary>
            [SerializeField] private int progress;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int progress)
            {
                this.progress = progress;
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
                public class ReleasedCountryData
                {
                    /// <summary>
                    /// Released countries are identified only by town id.
                    /// </summary>
                    [SerializeField] private int town_id;
                    public int TownId { get{return this.town_id;} }
                }

                [Serializable]
                public class FacilityData
                {
                    /// <summary>
                    /// level and max_level are two separate values from the reply; this class
                    /// derives nothing from them.
                    /// </summary>
                    [SerializeField] private int id;
                    [SerializeField] private string name;
                    [SerializeField] private int image_id;
                    [SerializeField] private int level;
                    [SerializeField] private int max_level;
                    [SerializeField] private int state;
                    /// <summary>
                    /// Rebuild and next contents use the CommonTown classes, which the
                    /// rebuild-completed reply also uses for its updated facility.
                    /// </summary>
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

                [SerializeField] private ReleasedCountryData[] released_country_list;
                /// <summary>
                /// Facilities keep the order of the JSON array.
                /// </summary>
                [SerializeField] private FacilityData[] facility_list;
                public ReleasedCountryData[] ReleasedCountryList { get{return this.released_country_list;} }
                public FacilityData[] FacilityList { get{return this.facility_list;} }
            }
        }
    }
}
