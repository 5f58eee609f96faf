/*
 * Fetches the tutorial gacha list with tutorial_gacha, sending only a progress value. The
 * constructor sets the api name and a RequestBody for progress. SetResponseBody parses the JSON
 * reply into ResponseBody and exposes its data object, an array of CommonGacha.GachaData, as
 * ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアル: ガチャ一覧取得
    ///<summary>
    public class TutorialGacha : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Passes progress 0 to the one-argument constructor, so the api name and request are set
        /// even without an argument.
        /// </summary>
        public TutorialGacha()
            : this(0)
        {
        }

        public TutorialGacha(int progress)
        {
            this.ApiName = "tutorial_gacha";
            this.Request = new RequestBody(progress);
        }

        public override void SetResponseBody(string json)
        {
            // Parsing comes before both assignments, so a rejected reply changes neither property.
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

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// The list keeps the order of the JSON array.
                /// </summary>
                [SerializeField] private CommonGacha.GachaData[] gacha_list;
                public CommonGacha.GachaData[] GachaList { get{return this.gacha_list;} }
            }
        }
    }
}
