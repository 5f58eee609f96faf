/*
 * Runs the tutorial gacha with tutorial_gacha_play and a progress value, then reads which ships
 * were obtained. The constructor sets the api name and RequestBody. SetResponseBody parses the
 * JSON reply with JsonUtility and exposes its data object as ResponseData. That object is a list
 * of ship master records, each with an is_new flag.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアル: ガチャ実行
    ///<summary>
    public class TutorialGachaPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public TutorialGachaPlay()
            : this(0)
        {
        }

        public TutorialGachaPlay(int progress)
        {
            this.ApiName = "tutorial_gacha_play";
            this.Request = new RequestBody(progress);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast always succeeds, because Data returns the BasicData field.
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
                /// Extends Common.ShipMasterData with one key, is_new, which is read from the same
                /// JSON object as the inherited ship master values.
                /// </summary>
                [Serializable]
                public class GetShipMasterData : Common.ShipMasterData
                {
                    [SerializeField] private bool is_new;
                    public bool IsNew { get{return this.is_new;} }
                }

                /// <summary>
                /// Entries keep the order of the JSON array.
                /// </summary>
                [SerializeField] private GetShipMasterData[] get_ship_master_list;
                public GetShipMasterData[] GetShipMasterList { get{return this.get_ship_master_list;} }
            }
        }
    }
}
