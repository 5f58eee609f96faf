/*
 * Fetches the story collection list (ストーリー図鑑) and parses each story's id, name, description and
 * read flag. The request has no parameters of its own, only the api field shared by every request
 * body, so there is a single constructor. Callers read ResponseData after SetResponseBody has run,
 * or subscribe through OnRequestAsObservable, which yields this concrete type.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ストーリー図鑑一覧取得
    ///<summary>
    public class CollectionStoryList : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody has run.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Unlike the paged collection commands, this one has no argument-taking constructor.
        /// </summary>
        public CollectionStoryList()
        {
            this.ApiName = "collection_story_list";
            this.Request = new RequestBody();
        }

        /// <summary>
        /// Calls the base generic overload with this class as the type argument, so no cast is
        /// needed on the subscriber side.
        /// </summary>
        public IObservable<CollectionStoryList> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<CollectionStoryList>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Parsing comes first, so malformed JSON throws before the earlier ResponseData is
            // replaced.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            /// <summary>
            /// Empty because api is the only field, and the base type reaches it through the Api
            /// override.
            /// </summary>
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
                public class StoryData
                {
                    [SerializeField] private int id;
                    [SerializeField] private string name;
                    [SerializeField] private string description;
                    /// <summary>
                    /// A bool parsed from the JSON; a missing key leaves it false.
                    /// </summary>
                    [SerializeField] private bool is_already_read;
                    public int Id { get{return this.id;} }
                    public string Name { get{return this.name;} }
                    public string Description { get{return this.description;} }
                    public bool IsAlreadyRead { get{return this.is_already_read;} }
                }

                [SerializeField] private StoryData[] story_list;
                public StoryData[] StoryList { get{return this.story_list;} }
            }
        }
    }
}
