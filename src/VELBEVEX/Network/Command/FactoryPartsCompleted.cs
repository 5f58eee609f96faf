/*
 * Completes production at one factory dock and parses the result. The constructor wraps the
 * factory id in RequestBody, and SetResponseBody deserializes the reply with JsonUtility into
 * ResponseBody and exposes it as ResponseData. That data holds the dock's updated FactoryData and,
 * separately, the created part as Common.PartsData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艤装生産完了
    ///<summary>
    public class FactoryPartsCompleted : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the one-argument constructor, so the default command sends factory_id 0.
        /// </summary>
        public FactoryPartsCompleted()
            : this(0)
        {
        }

        public FactoryPartsCompleted(int factoryId)
        {
            this.ApiName = "factory_parts_completed";
            // Only factory_id is sent besides the api block.
            this.Request = new RequestBody(factoryId);
        }

        public IObservable<FactoryPartsCompleted> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<FactoryPartsCompleted>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data returns the BasicData-typed field, so the cast always matches.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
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
                    /// <summary>
                    /// complete_seconds is an int and complete_time a long, so the two cannot be
                    /// swapped without widening.
                    /// </summary>
                    [SerializeField] private long complete_time;
                    [SerializeField] private int shortcut_ingot;
                    [SerializeField] private Common.ItemData shortcut_ticket;
                    /// <summary>
                    /// parts is typed Common.PartsMasterData, whereas created_parts below is
                    /// Common.PartsData, and the two types are not interchangeable.
                    /// </summary>
                    [SerializeField] private Common.PartsMasterData parts;
                    public int Id { get{return this.id;} }
                    public int State { get{return this.state;} }
                    public int CompleteSeconds { get{return this.complete_seconds;} }
                    public long CompleteTime { get{return this.complete_time;} }
                    public int ShortcutIngot { get{return this.shortcut_ingot;} }
                    public Common.ItemData ShortcutTicket { get{return this.shortcut_ticket;} }
                    public Common.PartsMasterData Parts { get{return this.parts;} }
                }

                [SerializeField] private FactoryData factory;
                /// <summary>
                /// created_parts sits beside factory, not inside it, so the new part is read from
                /// ResponseData.CreatedParts.
                /// </summary>
                [SerializeField] private Common.PartsData created_parts;
                public FactoryData Factory { get{return this.factory;} }
                public Common.PartsData CreatedParts { get{return this.created_parts;} }
            }
        }
    }
}
