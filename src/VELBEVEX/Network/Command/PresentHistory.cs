/*
 * Requests one page of the present-receipt history and parses the reply. The page number goes into
 * RequestBody. SetResponseBody turns the JSON reply into ResponseBody and exposes its data as
 * ResponseData. That data holds total and limit counts, the page count and an array of history
 * entries.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プレゼント受け取り履歴取得
    ///<summary>
    public class PresentHistory : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Without an argument the request asks for page 0.
        /// </summary>
        public PresentHistory()
            : this(0)
        {
        }

        public PresentHistory(int page)
        {
            this.ApiName = "present_history";
            this.Request = new RequestBody(page);
        }

        public IObservable<PresentHistory> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<PresentHistory>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data always returns the field typed as BasicData, so this cast only narrows the
            // type.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int page;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int page)
            {
                this.page = page;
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
                public class HistoryData : Common.ItemData
                {
                    /// <summary>
                    /// Kept as the raw long from the reply; no conversion to a date or time type
                    /// happens here.
                    /// </summary>
                    [SerializeField] private long received_time;
                    [SerializeField] private string description;
                    public long ReceivedTime { get{return this.received_time;} }
                    public string Description { get{return this.description;} }
                }

                /// <summary>
                /// These three counts are passed through unchanged; this class does no paging
                /// arithmetic with them or with the requested page.
                /// </summary>
                [SerializeField] private int total_history_quantity;
                [SerializeField] private int limit_history_quantity;
                [SerializeField] private int page_quantity;
                [SerializeField] private HistoryData[] history_list;
                public int TotalHistoryQuantity { get{return this.total_history_quantity;} }
                public int LimitHistoryQuantity { get{return this.limit_history_quantity;} }
                public int PageQuantity { get{return this.page_quantity;} }
                public HistoryData[] HistoryList { get{return this.history_list;} }
            }
        }
    }
}
