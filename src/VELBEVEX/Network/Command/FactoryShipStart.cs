/*
 * Wraps the "factory_ship_start" call. The constructor packs a factory id, a blueprint id and a
 * shortcut value into a serializable request body. SetResponseBody parses the reply with Unity's
 * JsonUtility. The reply holds the player's ingot value and the use_blueprint and use_ticket
 * items, plus one factory entry. It is stored as ResponseBase and as the typed ResponseData; the
 * latter is null until a reply is set. JSON keys come from the field names, so renaming a field
 * breaks its mapping.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///造船開始
    ///<summary>
    public class FactoryShipStart : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// All three request values are 0 here.
        /// </summary>
        public FactoryShipStart()
            : this(0, 0, 0)
        {
        }

        public FactoryShipStart(int factoryId, int blueprintId, int shortcut)
        {
            this.ApiName = "factory_ship_start";
            // Arguments go to RequestBody in the same order: factory, blueprint, shortcut. All
            // three are int, so swapping two of them still compiles.
            this.Request = new RequestBody(factoryId, blueprintId, shortcut);
        }

        public IObservable<FactoryShipStart> OnRequestAsObservable()
        {
            // The type argument keeps the stream typed as FactoryShipStart.
            return this.OnRequestAsObservable<FactoryShipStart>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The Data getter returns the BasicData field, so this cast yields that object or
            // null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int factory_id;
            [SerializeField] private int blueprint_id;
            /// <summary>
            /// shortcut is an int sent as given; this class does not limit it to any range.
            /// </summary>
            [SerializeField] private int shortcut;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int factoryId, int blueprintId, int shortcut)
            {
                this.factory_id = factoryId;
                this.blueprint_id = blueprintId;
                this.shortcut = shortcut;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Any value that is not a BasicData is stored as null through the as-cast.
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
                    /// Each of these is a single Common.ItemData rather than an array, unlike the
                    /// item lists returned by FactoryShipList.
                    /// </summary>
                    [SerializeField] private Common.ItemData use_blueprint;
                    [SerializeField] private Common.ItemData use_ticket;
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData UseBlueprint { get{return this.use_blueprint;} }
                    public Common.ItemData UseTicket { get{return this.use_ticket;} }
                }

                /// <summary>
                /// Matches FactoryShipCompleted's FactoryData field for field, but it is a separate
                /// type.
                /// </summary>
                [Serializable]
                public class FactoryData
                {
                    [SerializeField] private int id;
                    [SerializeField] private int state;
                    [SerializeField] private int complete_seconds;
                    [SerializeField] private long complete_time;
                    [SerializeField] private int shortcut_ingot;
                    [SerializeField] private Common.ItemData shortcut_ticket;
                    [SerializeField] private Common.ShipMasterData ship;
                    public int Id { get{return this.id;} }
                    public int State { get{return this.state;} }
                    public int CompleteSeconds { get{return this.complete_seconds;} }
                    public long CompleteTime { get{return this.complete_time;} }
                    public int ShortcutIngot { get{return this.shortcut_ingot;} }
                    public Common.ItemData ShortcutTicket { get{return this.shortcut_ticket;} }
                    public Common.ShipMasterData Ship { get{return this.ship;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private FactoryData factory;
                public PlayerData Player { get{return this.player;} }
                public FactoryData Factory { get{return this.factory;} }
            }
        }
    }
}
