/*
 * Requests the "item" API with a request that carries only the api value, then parses the returned
 * JSON into a typed item list. A caller builds the command, which fixes ApiName and Request at
 * construction, and subscribes through OnRequestAsObservable. The raw response text is later
 * handed to SetResponseBody, which fills both ResponseBase and ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///アイテムボックス取得
    ///<summary>
    public class Item : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody has run; the same object is also reachable through
        /// ResponseBase.Data.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public Item()
        {
            this.ApiName = "item";
            this.Request = new RequestBody();
        }

        public IObservable<Item> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<Item>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast always succeeds because ResponseBody.Data returns its BasicData field, so
            // ResponseData is the same object as ResponseBase.Data, and a null data field gives a
            // null ResponseData.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody()
            {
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
                public class ItemData : Common.ItemData
                {
                    [SerializeField] private long limit_time;
                    [SerializeField] private int display_order;
                    public long LimitTime { get{return this.limit_time;} }
                    public int DisplayOrder { get{return this.display_order;} }
                }

                [SerializeField] private ItemData[] item_list;
                public ItemData[] ItemList { get{return this.item_list;} }
            }
        }
    }
}
