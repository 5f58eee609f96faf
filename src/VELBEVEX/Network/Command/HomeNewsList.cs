/*
 * Requests the news list under home_news_list, with only the api block as payload, and parses the
 * reply into an array of CommonHome.NewsData. OnRequestAsObservable supplies a typed observable of
 * this command, and SetResponseBody fills ResponseData from the raw JSON.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///お知らせ一覧取得
    ///<summary>
    public class HomeNewsList : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public HomeNewsList()
        {
            this.ApiName = "home_news_list";
            this.Request = new RequestBody();
        }

        public IObservable<HomeNewsList> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<HomeNewsList>();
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
                [SerializeField] private CommonHome.NewsData[] news_list;
                /// <summary>
                /// The array is exposed as stored, so callers that sort or edit NewsList change the
                /// parsed response that ResponseBase also holds.
                /// </summary>
                public CommonHome.NewsData[] NewsList { get{return this.news_list;} }
            }
        }
    }
}
