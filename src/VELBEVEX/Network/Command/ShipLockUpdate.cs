/*
 * Sends ship_lock_update with a ship id and a lock flag. SetResponseBody parses the reply into
 * ResponseData, whose only field is the ship's lock state. The request flag is an int while the
 * reply flag is a bool, so callers convert between the two themselves.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船ロック更新
    ///<summary>
    public class ShipLockUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Defaults to ship id 0 and lock flag 0.
        /// </summary>
        public ShipLockUpdate()
            : this(0, 0)
        {
        }

        public ShipLockUpdate(long shipId, int isLock)
        {
            this.ApiName = "ship_lock_update";
            this.Request = new RequestBody(shipId, isLock);
        }

        public IObservable<ShipLockUpdate> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipLockUpdate>();
        }

        public override void SetResponseBody(string json)
        {
            // Each call parses into a fresh ResponseBody, so calling SetResponseBody again
            // replaces both ResponseBase and ResponseData rather than merging.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private long ship_id;
            /// <summary>
            /// Stored as an int, so any integer value is serialized as given; no range check is
            /// made.
            /// </summary>
            [SerializeField] private int is_lock;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, int isLock)
            {
                this.ship_id = shipId;
                this.is_lock = isLock;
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
                [SerializeField] private bool is_lock;
                public bool IsLock { get{return this.is_lock;} }
            }
        }
    }
}
