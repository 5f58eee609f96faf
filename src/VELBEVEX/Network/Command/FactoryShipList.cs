/*
 * Wraps the "factory_ship_list" call. The constructor puts one integer, master_request, into a
 * serializable request body. SetResponseBody parses the reply with Unity's JsonUtility into three
 * sections: the player's ingot and item lists, an array of factory entries, and a master section
 * of blueprints. The parsed object is stored as ResponseBase and, typed, as ResponseData, which is
 * null until a reply is set. Field names are the JSON keys, so each must match the server's key
 * exactly, or the value keeps its type default. The nested types expose only getters, so callers
 * cannot reassign their fields.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///造船ドック一覧取得
    ///<summary>
    public class FactoryShipList : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Builds a request with master_request set to 0.
        /// </summary>
        public FactoryShipList()
            : this(0)
        {
        }

        public FactoryShipList(int masterRequest)
        {
            this.ApiName = "factory_ship_list";
            this.Request = new RequestBody(masterRequest);
        }

        public IObservable<FactoryShipList> OnRequestAsObservable()
        {
            // Supplying FactoryShipList as the type argument gives subscribers this command typed,
            // with its ResponseData ready to read.
            return this.OnRequestAsObservable<FactoryShipList>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data hands back the field declared as BasicData, so this cast never meets another
            // ResponseDataBase subtype.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            /// <summary>
            /// The value is sent as given; this class attaches no meaning to it, so the 0 from the
            /// parameterless constructor passes through unchanged.
            /// </summary>
            [SerializeField] private int master_request;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int masterRequest)
            {
                this.master_request = masterRequest;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Because of the as-cast, assigning any ResponseDataBase that is not a BasicData
            /// stores null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    /// <summary>
                    /// The getters hand out the parsed arrays themselves, so changing an element
                    /// changes what ResponseData holds.
                    /// </summary>
                    [SerializeField] private Common.ItemData[] blueprint_list;
                    [SerializeField] private Common.ItemData[] ticket_list;
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData[] BlueprintList { get{return this.blueprint_list;} }
                    public Common.ItemData[] TicketList { get{return this.ticket_list;} }
                }

                [Serializable]
                public class FactoryData
                {
                    [SerializeField] private int id;
                    [SerializeField] private int state;
                    [SerializeField] private int complete_seconds;
                    [SerializeField] private long complete_time;
                    [SerializeField] private int shortcut_ingot;
                    [SerializeField] private Common.ItemData shortcut_ticket;
                    [SerializeField] private int unlock_level;
                    [SerializeField] private Common.ShipMasterData ship;
                    public int Id { get{return this.id;} }
                    public int State { get{return this.state;} }
                    public int CompleteSeconds { get{return this.complete_seconds;} }
                    public long CompleteTime { get{return this.complete_time;} }
                    public int ShortcutIngot { get{return this.shortcut_ingot;} }
                    public Common.ItemData ShortcutTicket { get{return this.shortcut_ticket;} }
                    public int UnlockLevel { get{return this.unlock_level;} }
                    public Common.ShipMasterData Ship { get{return this.ship;} }
                }

                [Serializable]
                public class MasterData
                {
                    [Serializable]
                    public class BlueprintData
                    {
                        /// <summary>
                        /// Derives from Common.ShipMasterData, so a blueprint's ship is a
                        /// ShipMasterData with one added field, max_rarity_param.
                        /// </summary>
                        [Serializable]
                        public class ShipData : Common.ShipMasterData
                        {
                            [Serializable]
                            public class MaxRarityParamData
                            {
                                [SerializeField] private int max_capability;
                                [SerializeField] private int flagship_skill_id;
                                /// <summary>
                                /// Reuses the SkillData type nested in Common.ShipMasterData, so
                                /// skill entries here parse with the same field names as the base
                                /// master data.
                                /// </summary>
                                [SerializeField] private Common.ShipMasterData.SkillData[] skill_list;
                                public int MaxCapability { get{return this.max_capability;} }
                                public int FlagshipSkillId { get{return this.flagship_skill_id;} }
                                public Common.ShipMasterData.SkillData[] SkillList { get{return this.skill_list;} }
                            }

                            [SerializeField] private MaxRarityParamData max_rarity_param;
                            public MaxRarityParamData MaxRarityParam { get{return this.max_rarity_param;} }
                        }

                        /// <summary>
                        /// complete_seconds and the two shortcut fields mirror those on
                        /// FactoryData, but here they belong to a blueprint rather than to a
                        /// factory entry.
                        /// </summary>
                        [SerializeField] private int blueprint_id;
                        [SerializeField] private int blueprint_quantity;
                        [SerializeField] private int complete_seconds;
                        [SerializeField] private int shortcut_ingot;
                        [SerializeField] private Common.ItemData shortcut_ticket;
                        [SerializeField] private ShipData ship;
                        public int BlueprintId { get{return this.blueprint_id;} }
                        public int BlueprintQuantity { get{return this.blueprint_quantity;} }
                        public int CompleteSeconds { get{return this.complete_seconds;} }
                        public int ShortcutIngot { get{return this.shortcut_ingot;} }
                        public Common.ItemData ShortcutTicket { get{return this.shortcut_ticket;} }
                        public ShipData Ship { get{return this.ship;} }
                    }

                    [SerializeField] private BlueprintData[] blueprint_list;
                    public BlueprintData[] BlueprintList { get{return this.blueprint_list;} }
                }

                /// <summary>
                /// The JSON keys under data are player, factory_list and master, one field each.
                /// </summary>
                [SerializeField] private PlayerData player;
                [SerializeField] private FactoryData[] factory_list;
                [SerializeField] private MasterData master;
                public PlayerData Player { get{return this.player;} }
                public FactoryData[] FactoryList { get{return this.factory_list;} }
                public MasterData Master { get{return this.master;} }
            }
        }
    }
}
