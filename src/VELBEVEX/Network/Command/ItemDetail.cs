/*
 * Requests the "item_detail" API for one item, identified by a type and id pair, and parses the
 * reply into a single description. The constructor stores both values in the RequestBody.
 * SetResponseBody later converts the raw JSON with JsonUtility and keeps it as both ResponseBase
 * and the typed ResponseData. OnRequestAsObservable passes ItemDetail as the type, so subscribers
 * receive this command.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///アイテム詳細取得
    ///<summary>
    public class ItemDetail : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Builds a request with type 0 and id 0; callers that need a real item use the
        /// two-argument constructor.
        /// </summary>
        public ItemDetail()
            : this(0, 0)
        {
        }

        public ItemDetail(int type, int id)
        {
            this.ApiName = "item_detail";
            this.Request = new RequestBody(type, id);
        }

        public IObservable<ItemDetail> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ItemDetail>();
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
            [SerializeField] private int type;
            [SerializeField] private int id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int type, int id)
            {
                this.type = type;
                this.id = id;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter uses as, so a ResponseDataBase of any other type stores null instead of
            /// throwing.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class ItemData
                {
                    /// <summary>
                    /// JsonUtility fills this private field from the JSON key of the same name, and
                    /// the getter exposes it read-only.
                    /// </summary>
                    [SerializeField] private string description;
                    public string Description { get{return this.description;} }
                }

                [SerializeField] private ItemData item;
                public ItemData Item { get{return this.item;} }
            }
        }
    }
}
