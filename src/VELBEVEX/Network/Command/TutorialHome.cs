/*
 * Loads tutorial home data through tutorial_home, sending a progress value. The constructor sets
 * the api name and RequestBody. OnRequestAsObservable offers the request typed as TutorialHome.
 * SetResponseBody parses the JSON reply with JsonUtility into ResponseBody and exposes its data
 * object as ResponseData. That data carries the player's stamina entries, a present count, banners
 * and information message strings.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアル: ホーム
    ///<summary>
    public class TutorialHome : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public TutorialHome()
            : this(0)
        {
        }

        public TutorialHome(int progress)
        {
            this.ApiName = "tutorial_home";
            this.Request = new RequestBody(progress);
        }

        /// <summary>
        /// Fixes the base class's generic type argument to TutorialHome, so observers get values
        /// whose ResponseData can be read without casting.
        /// </summary>
        public IObservable<TutorialHome> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<TutorialHome>();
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
            [SerializeField] private int progress;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int progress)
            {
                this.progress = progress;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Because the setter uses as, a ResponseDataBase of any other type becomes null rather
            /// than causing an exception.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private Common.StaminaData[] stamina_list;
                    public Common.StaminaData[] StaminaList { get{return this.stamina_list;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private int present_count;
                [SerializeField] private Common.BannerData[] banner_list;
                /// <summary>
                /// Message strings keep the order of the array, and an empty JSON array gives an
                /// empty array.
                /// </summary>
                [SerializeField] private string[] information_messages;
                public PlayerData Player { get{return this.player;} }
                public int PresentCount { get{return this.present_count;} }
                public Common.BannerData[] BannerList { get{return this.banner_list;} }
                public string[] InformationMessages { get{return this.information_messages;} }
            }
        }
    }
}
