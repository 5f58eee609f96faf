/*
 * Wraps the "factory_ship_completed" call. The constructor puts a factory id into a serializable
 * request body. SetResponseBody parses the reply with Unity's JsonUtility and stores the result
 * both as the untyped ResponseBase and as the typed ResponseData. ResponseData stays null until
 * SetResponseBody runs. Each serialized field name is its JSON key, so renaming one leaves that
 * value at its default when the reply is parsed.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///造船完了
    ///<summary>
    public class FactoryShipCompleted : CommandBase
    {
        /// <summary>
        /// Only SetResponseBody assigns this, and it holds the same parsed data that ResponseBase
        /// carries, already typed as BasicData.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Builds a request whose factory id is 0.
        /// </summary>
        public FactoryShipCompleted()
            : this(0)
        {
        }

        public FactoryShipCompleted(int factoryId)
        {
            this.ApiName = "factory_ship_completed";
            this.Request = new RequestBody(factoryId);
        }

        public IObservable<FactoryShipCompleted> OnRequestAsObservable()
        {
            // Passing its own type as the type argument keeps the returned stream typed as this
            // command, so subscribers reach ResponseData without a cast.
            return this.OnRequestAsObservable<FactoryShipCompleted>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The Data getter returns the field declared as BasicData, so this cast only ever sees
            // a BasicData or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// Backing field for the overridden Api property; it is marked for serialization, so
            /// its value travels with factory_id whenever Unity serializes this body.
            /// </summary>
            [SerializeField] private ApiBase api;
            [SerializeField] private int factory_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int factoryId)
            {
                this.factory_id = factoryId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter keeps only BasicData values, because the as-cast turns any other
            /// ResponseDataBase subtype into null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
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

                [SerializeField] private FactoryData factory;
                [SerializeField] private Common.ShipData created_ship;
                public FactoryData Factory { get{return this.factory;} }
                public Common.ShipData CreatedShip { get{return this.created_ship;} }
            }
        }
    }
}
