/*
 * Sends a lock change for one crew member, identified by a long id, and reads back the resulting
 * lock state. Besides the usual constructor and SetResponseBody pair, it offers a typed
 * OnRequestAsObservable that forwards to the base class's generic version.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///兵員ロック更新
    ///<summary>
    public class CrewLockUpdate : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Sends crew_id 0 and is_lock 0 when built without arguments.
        /// </summary>
        public CrewLockUpdate()
            : this(0, 0)
        {
        }

        public CrewLockUpdate(long crewId, int isLock)
        {
            this.ApiName = "crew_lock_update";
            this.Request = new RequestBody(crewId, isLock);
        }

        public IObservable<CrewLockUpdate> OnRequestAsObservable()
        {
            // Passing its own type as the type argument lets subscribers receive a CrewLockUpdate
            // without casting.
            return this.OnRequestAsObservable<CrewLockUpdate>();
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
            [SerializeField] private long crew_id;
            /// <summary>
            /// The request carries the flag as an int, while the response's is_lock is a bool.
            /// Changing either type changes the JSON shape.
            /// </summary>
            [SerializeField] private int is_lock;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long crewId, int isLock)
            {
                this.crew_id = crewId;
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
