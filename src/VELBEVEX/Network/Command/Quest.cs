/*
 * Requests the quest map for one sea and exposes the parsed reply through ResponseData. The
 * constructor names the endpoint and builds a RequestBody that carries the sea id. When a reply
 * arrives, SetResponseBody parses its JSON with Unity's JsonUtility, keeps the whole body as
 * ResponseBase and keeps the typed payload as ResponseData. The payload nests world, seas,
 * difficulties and areas. Every nested type needs [Serializable] and serialized fields named
 * exactly like the JSON keys, because JsonUtility matches by field name and ignores properties.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///クエスト情報取得
    ///<summary>
    public class Quest : CommandBase
    {
        /// <summary>
        /// Stays null until SetResponseBody has run, because this class assigns it nowhere else.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the main constructor, so the request carries sea id 0.
        /// </summary>
        public Quest()
            : this(0)
        {
        }

        public Quest(int seaId)
        {
            // The endpoint name and the request body are both fixed here, and this class never
            // changes either one afterwards.
            this.ApiName = "quest";
            this.Request = new RequestBody(seaId);
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility builds a new ResponseBody by matching JSON keys such as data, world and
            // sea_list to serialized field names, and it skips keys that have no matching field.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data only ever returns the data field, which is a BasicData or null, so this cast
            // cannot throw; a missing payload leaves ResponseData null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// JsonUtility cannot serialize properties, so the abstract Api property of the base
            /// class is stored in this serialized field, which the serializer sees under the name
            /// api.
            /// </summary>
            [SerializeField] private ApiBase api;
            /// <summary>
            /// The field name is the wire key, so renaming sea_id changes the serialized request.
            /// </summary>
            [SerializeField] private int sea_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int seaId)
            {
                this.sea_id = seaId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            /// <summary>
            /// Declared as the concrete BasicData because JsonUtility does not fill polymorphic
            /// fields; the abstract Data property exposes the same object to shared code.
            /// </summary>
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter narrows with as, so assigning any ResponseDataBase that is not a
            /// BasicData sets the field to null instead of throwing.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// A flat record sent beside world; nothing here checks its difficulty_sea_id and
                /// difficulty_id against the Id values inside WorldData.
                /// </summary>
                [Serializable]
                public class ReleasedInfoData
                {
                    [SerializeField] private int state;
                    [SerializeField] private int town_id;
                    [SerializeField] private int tree_rarity;
                    [SerializeField] private int difficulty_sea_id;
                    [SerializeField] private int difficulty_id;
                    public int State { get{return this.state;} }
                    public int TownId { get{return this.town_id;} }
                    public int TreeRarity { get{return this.tree_rarity;} }
                    public int DifficultySeaId { get{return this.difficulty_sea_id;} }
                    public int DifficultyId { get{return this.difficulty_id;} }
                }

                [Serializable]
                public class WorldData
                {
                    [Serializable]
                    public class SeaData
                    {
                        [Serializable]
                        public class DifficultyData
                        {
                            [Serializable]
                            public class AreaData
                            {
                                [SerializeField] private int id;
                                /// <summary>
                                /// Has the same name as the quest_id field that QuestStageList and
                                /// QuestSallyInfo send in their requests.
                                /// </summary>
                                [SerializeField] private int quest_id;
                                [SerializeField] private string name;
                                [SerializeField] private int state;
                                [SerializeField] private int completed_rate;
                                public int Id { get{return this.id;} }
                                public int QuestId { get{return this.quest_id;} }
                                public string Name { get{return this.name;} }
                                public int State { get{return this.state;} }
                                public int CompletedRate { get{return this.completed_rate;} }
                            }

                            [SerializeField] private int id;
                            [SerializeField] private AreaData[] area_list;
                            public int Id { get{return this.id;} }
                            public AreaData[] AreaList { get{return this.area_list;} }
                        }

                        [SerializeField] private int id;
                        [SerializeField] private string name;
                        [SerializeField] private string description;
                        [SerializeField] private int state;
                        [SerializeField] private DifficultyData[] difficulty_list;
                        public int Id { get{return this.id;} }
                        public string Name { get{return this.name;} }
                        public string Description { get{return this.description;} }
                        public int State { get{return this.state;} }
                        public DifficultyData[] DifficultyList { get{return this.difficulty_list;} }
                    }

                    /// <summary>
                    /// The hierarchy runs sea_list, then each sea's difficulty_list, then each
                    /// difficulty's area_list, and code that walks it should allow any level to be
                    /// empty.
                    /// </summary>
                    [SerializeField] private SeaData[] sea_list;
                    public SeaData[] SeaList { get{return this.sea_list;} }
                }

                [SerializeField] private ReleasedInfoData released_info;
                [SerializeField] private WorldData world;
                public ReleasedInfoData ReleasedInfo { get{return this.released_info;} }
                public WorldData World { get{return this.world;} }
            }
        }
    }
}
