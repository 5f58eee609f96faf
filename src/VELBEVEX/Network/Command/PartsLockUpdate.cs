/*
 * Sends a "parts_lock_update" request for one part and parses the resulting lock flag. The part id
 * and lock value are fixed by the constructor. SetResponseBody deserializes the reply with
 * JsonUtility, storing it as ResponseBase and as the typed ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艤装ロック更新
    ///<summary>
    public class PartsLockUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with part id 0 and lock value 0.
        /// </summary>
        public PartsLockUpdate()
            : this(0, 0)
        {
        }

        /// <summary>
        /// partsId is long while the ids in the other commands here are int, and isLock is sent as
        /// an int even though the response reports a bool.
        /// </summary>
        public PartsLockUpdate(long partsId, int isLock)
        {
            this.ApiName = "parts_lock_update";
            this.Request = new RequestBody(partsId, isLock);
        }

        public IObservable<PartsLockUpdate> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<PartsLockUpdate>();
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
            [SerializeField] private long parts_id;
            [SerializeField] private int is_lock;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long partsId, int isLock)
            {
                this.parts_id = partsId;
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
                /// <summary>
                /// JsonUtility reads a JSON boolean here; a missing key leaves it false.
                /// </summary>
                [SerializeField] private bool is_lock;
                public bool IsLock { get{return this.is_lock;} }
            }
        }
    }
}
