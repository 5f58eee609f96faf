/*
 * Fetches tutorial data through the tutorial api, whose request carries nothing but the api field.
 * The constructor sets the api name and an empty RequestBody. Callers can subscribe through
 * OnRequestAsObservable. SetResponseBody parses the JSON reply with JsonUtility into ResponseBody
 * and exposes its data object as ResponseData. That data is a broad snapshot: master data, the
 * player profile with content limit and lock data, formations, ships, crew, parts, fleets, primary
 * materials, tutorial progress and two manual lists.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアルデータ取得
    ///<summary>
    public class Tutorial : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public Tutorial()
        {
            this.ApiName = "tutorial";
            this.Request = new RequestBody();
        }

        /// <summary>
        /// Wraps the base class's generic OnRequestAsObservable and fixes the type argument to
        /// Tutorial, so observers receive values typed as Tutorial and can read ResponseData
        /// without a cast.
        /// </summary>
        public IObservable<Tutorial> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<Tutorial>();
        }

        public override void SetResponseBody(string json)
        {
            // Parsing happens before any assignment, so a reply that JsonUtility rejects leaves
            // the previous ResponseBase and ResponseData in place.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// This is the only serialized request field, so the request body holds nothing but
            /// what is assigned through Api.
            /// </summary>
            [SerializeField] private ApiBase api;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            /// <summary>
            /// Takes no arguments, because this request has no fields of its own.
            /// </summary>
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
                    [SerializeField] private string name;
                    [SerializeField] private int icon_id;
                    [SerializeField] private int level;
                    [SerializeField] private int grade;
                    [SerializeField] private int currency;
                    [SerializeField] private int ingot;
                    [SerializeField] private Common.ContentsLimitData contents_limit;
                    [SerializeField] private Common.ContentsLockData contents_lock;
                    public string Name { get{return this.name;} }
                    public int IconId { get{return this.icon_id;} }
                    public int Level { get{return this.level;} }
                    public int Grade { get{return this.grade;} }
                    public int Currency { get{return this.currency;} }
                    public int Ingot { get{return this.ingot;} }
                    public Common.ContentsLimitData ContentsLimit { get{return this.contents_limit;} }
                    public Common.ContentsLockData ContentsLock { get{return this.contents_lock;} }
                }

                [Serializable]
                public class FormationData
                {
                    [SerializeField] private int id;
                    public int Id { get{return this.id;} }
                }

                [Serializable]
                public class FleetData
                {
                    [SerializeField] private int id;
                    /// <summary>
                    /// Fleet members are listed by ship id as 64-bit values, in the order of the
                    /// JSON array.
                    /// </summary>
                    [SerializeField] private long[] ship_ids;
                    [SerializeField] private int formation_id;
                    [SerializeField] private int release_level;
                    public int Id { get{return this.id;} }
                    public long[] ShipIds { get{return this.ship_ids;} }
                    public int FormationId { get{return this.formation_id;} }
                    public int ReleaseLevel { get{return this.release_level;} }
                }

                [Serializable]
                public class TutorialData
                {
                    /// <summary>
                    /// Progress is an int, the same type that the other tutorial commands in this
                    /// namespace take as their progress parameter.
                    /// </summary>
                    [SerializeField] private int progress;
                    public int Progress { get{return this.progress;} }
                }

                /// <summary>
                /// Parsed into the shared Common.MasterData type, so any change to that class
                /// changes what this reply accepts.
                /// </summary>
                [SerializeField] private Common.MasterData master;
                [SerializeField] private PlayerData player;
                [SerializeField] private FormationData[] formation_list;
                [SerializeField] private Common.ShipData[] ship_list;
                [SerializeField] private Common.CrewData[] crew_list;
                [SerializeField] private Common.PartsData[] parts_list;
                [SerializeField] private FleetData[] fleet_list;
                [SerializeField] private Common.ItemData[] primary_material_list;
                [SerializeField] private TutorialData tutorial;
                /// <summary>
                /// Sally manuals and result manuals share Common.ManualData but are held in two
                /// separate arrays, one per JSON key.
                /// </summary>
                [SerializeField] private Common.ManualData[] sally_manual_list;
                [SerializeField] private Common.ManualData[] result_manual_list;
                public Common.MasterData Master { get{return this.master;} }
                public PlayerData Player { get{return this.player;} }
                public FormationData[] FormationList { get{return this.formation_list;} }
                public Common.ShipData[] ShipList { get{return this.ship_list;} }
                public Common.CrewData[] CrewList { get{return this.crew_list;} }
                public Common.PartsData[] PartsList { get{return this.parts_list;} }
                public FleetData[] FleetList { get{return this.fleet_list;} }
                public Common.ItemData[] PrimaryMaterialList { get{return this.primary_material_list;} }
                /// <summary>
                /// Inside BasicData the simple name Tutorial resolves to this property, not to the
                /// enclosing command class, so code here must qualify the class name to reach the
                /// class.
                /// </summary>
                public TutorialData Tutorial { get{return this.tutorial;} }
                public Common.ManualData[] SallyManualList { get{return this.sally_manual_list;} }
                public Common.ManualData[] ResultManualList { get{return this.result_manual_list;} }
            }
        }
    }
}
