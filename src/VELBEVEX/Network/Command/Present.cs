/*
 * Fetches one page of the "present" list and parses the presents on it together with the total,
 * limit and page counts. The page number is fixed in RequestBody by the constructor.
 * SetResponseBody then deserializes the reply with JsonUtility into ResponseBase and the typed
 * ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プレゼント一覧取得
    ///<summary>
    public class Present : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with page 0.
        /// </summary>
        public Present()
            : this(0)
        {
        }

        /// <summary>
        /// The page number cannot change after construction, so paging through presents takes a new
        /// command per page.
        /// </summary>
        public Present(int page)
        {
            this.ApiName = "present";
            this.Request = new RequestBody(page);
        }

        public IObservable<Present> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<Present>();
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
                public class PresentData : Common.ItemData
                {
                    [SerializeField] private long present_id;
                    /// <summary>
                    /// Both fields are long, unlike the int quantities below, so values past the
                    /// int range parse without overflow.
                    /// </summary>
                    [SerializeField] private long limit_time;
                    [SerializeField] private string description;
                    public long PresentId { get{return this.present_id;} }
                    public long LimitTime { get{return this.limit_time;} }
                    public string Description { get{return this.description;} }
                }

                /// <summary>
                /// Three ints read straight from the reply and never checked against
                /// PresentList.Length, so they can disagree with the array actually returned.
                /// </summary>
                [SerializeField] private int total_present_quantity;
                [SerializeField] private int limit_present_quantity;
                [SerializeField] private int page_quantity;
                [SerializeField] private PresentData[] present_list;
                public int TotalPresentQuantity { get{return this.total_present_quantity;} }
                public int LimitPresentQuantity { get{return this.limit_present_quantity;} }
                public int PageQuantity { get{return this.page_quantity;} }
                public PresentData[] PresentList { get{return this.present_list;} }
            }
        }
    }
}
