/*
 * Ends the tutorial by sending tutorial_end with an array of ship ids. The constructor stores the
 * api name and a RequestBody holding that array. OnRequestAsObservable exposes the request typed
 * as TutorialEnd. SetResponseBody parses the reply with JsonUtility, although its data object
 * declares no fields.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアル終了
    ///<summary>
    public class TutorialEnd : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Defaults to an empty array rather than null, so ship_ids holds an empty array instead of
        /// nothing.
        /// </summary>
        public TutorialEnd()
            : this(new int[0])
        {
        }

        public TutorialEnd(int[] shipIds)
        {
            this.ApiName = "tutorial_end";
            this.Request = new RequestBody(shipIds);
        }

        public IObservable<TutorialEnd> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<TutorialEnd>();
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
            [SerializeField] private int[] ship_ids;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int[] shipIds)
            {
                // Stores the caller's array reference without copying it, so changing that array
                // afterwards also changes this request's ship ids.
                this.ship_ids = shipIds;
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
            }
        }
    }
}
