/*
 * Builds the present_get request, which carries a list of present ids, and turns the server's JSON
 * reply into typed data. RequestBody holds the values to send. SetResponseBody parses the reply
 * text into ResponseBody and exposes its data as ResponseData. That data reports received and
 * failed counts, the player's ingot total, lists of updated items, ships, crew and parts, and
 * level-up info.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プレゼント受け取り
    ///<summary>
    public class PresentGet : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form passes an empty array, not null; the other constructor stores
        /// whatever array it is given, null included.
        /// </summary>
        public PresentGet()
            : this(new long[0])
        {
        }

        public PresentGet(long[] presentIds)
        {
            this.ApiName = "present_get";
            this.Request = new RequestBody(presentIds);
        }

        /// <summary>
        /// Forwards to the generic base method with this type, so subscribers get a PresentGet and
        /// can read ResponseData without a cast.
        /// </summary>
        public IObservable<PresentGet> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<PresentGet>();
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility fills fields by matching JSON keys to field names, which is why the
            // serialized fields use snake_case names; a key absent from the reply leaves its field
            // at the default, e.g. a missing failed_count reads as 0.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data always returns the field typed as BasicData, so this cast only narrows the type
            // and cannot fail.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// JsonUtility reads and writes fields rather than properties, so the Api override
            /// below keeps its value in this serialized field.
            /// </summary>
            [SerializeField] private ApiBase api;
            [SerializeField] private long[] present_ids;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long[] presentIds)
            {
                this.present_ids = presentIds;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter keeps a value only if it is a BasicData; any other ResponseDataBase
            /// passed in leaves data null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    public int Ingot { get{return this.ingot;} }
                }

                [SerializeField] private int receive_count;
                [SerializeField] private int failed_count;
                [SerializeField] private PlayerData player;
                [SerializeField] private Common.ItemData[] update_item_list;
                [SerializeField] private Common.ShipData[] update_ship_list;
                [SerializeField] private Common.CrewData[] update_crew_list;
                [SerializeField] private Common.PartsData[] update_parts_list;
                [SerializeField] private Common.LevelupInfoData levelup_info;
                public int ReceiveCount { get{return this.receive_count;} }
                public int FailedCount { get{return this.failed_count;} }
                public PlayerData Player { get{return this.player;} }
                public Common.ItemData[] UpdateItemList { get{return this.update_item_list;} }
                public Common.ShipData[] UpdateShipList { get{return this.update_ship_list;} }
                public Common.CrewData[] UpdateCrewList { get{return this.update_crew_list;} }
                public Common.PartsData[] UpdatePartsList { get{return this.update_parts_list;} }
                public Common.LevelupInfoData LevelupInfo { get{return this.levelup_info;} }
            }
        }
    }
}
