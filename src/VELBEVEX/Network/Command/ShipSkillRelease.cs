/*
 * Sends ship_skill_release with a ship id and slot id. The reply's data type declares no fields,
 * so any values under data in the JSON are dropped. Only ResponseBase carries information.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船スキル解除
    ///<summary>
    public class ShipSkillRelease : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Defaults both ids to 0.
        /// </summary>
        public ShipSkillRelease()
            : this(0, 0)
        {
        }

        public ShipSkillRelease(long shipId, int slotId)
        {
            this.ApiName = "ship_skill_release";
            this.Request = new RequestBody(shipId, slotId);
        }

        public IObservable<ShipSkillRelease> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipSkillRelease>();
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
            [SerializeField] private long ship_id;
            [SerializeField] private int slot_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, int slotId)
            {
                this.ship_id = shipId;
                this.slot_id = slotId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            /// <summary>
            /// Empty on purpose of the parse: JsonUtility ignores JSON keys with no matching field,
            /// so nothing under data is kept.
            /// </summary>
            [Serializable]
            public class BasicData : ResponseDataBase
            {
            }
        }
    }
}
