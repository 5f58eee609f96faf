/*
 * Requests the event list with an empty request and parses the reply into a typed array of events.
 * SetResponseBody deserializes the JSON with JsonUtility, keeps the whole body in ResponseBase and
 * exposes its data as ResponseData, whose EventList holds one EventData per event. Every nested
 * class is marked Serializable because JsonUtility skips nested types without it.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///イベント一覧取得
    ///<summary>
    public class Event : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody has run, so read it only after a reply has been parsed.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public Event()
        {
            this.ApiName = "event";
            this.Request = new RequestBody();
        }

        public IObservable<Event> OnRequestAsObservable()
        {
            // Passes its own type to the base's generic overload, so observers get this command
            // typed and can read ResponseData.
            return this.OnRequestAsObservable<Event>();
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
                [Serializable]
                public class EventData
                {
                    /// <summary>
                    /// Field names follow the reply's snake_case keys. Renaming one breaks the
                    /// mapping without any error, because JsonUtility leaves unmatched fields at
                    /// their defaults.
                    /// </summary>
                    [SerializeField] private int id;
                    [SerializeField] private int type;
                    [SerializeField] private string name;
                    [SerializeField] private string campaign_title;
                    [SerializeField] private Common.BannerData banner;
                    [SerializeField] private int state;
                    /// <summary>
                    /// start_time and end_time are long so that values wider than int's
                    /// 2,147,483,647 limit still fit.
                    /// </summary>
                    [SerializeField] private long start_time;
                    [SerializeField] private long end_time;
                    public int Id { get{return this.id;} }
                    public int Type { get{return this.type;} }
                    public string Name { get{return this.name;} }
                    public string CampaignTitle { get{return this.campaign_title;} }
                    public Common.BannerData Banner { get{return this.banner;} }
                    public int State { get{return this.state;} }
                    public long StartTime { get{return this.start_time;} }
                    public long EndTime { get{return this.end_time;} }
                }

                [SerializeField] private EventData[] event_list;
                public EventData[] EventList { get{return this.event_list;} }
            }
        }
    }
}
