/*
 * Sends a date-of-birth string with the purchase_confirm api and reads back the player's purchase
 * rank. The string goes into RequestBody unchanged. SetResponseBody parses the reply and exposes
 * it as ResponseData. This class declares no typed OnRequestAsObservable wrapper.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///購入年齢確認
    ///<summary>
    public class PurchaseConfirm : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends an empty string.
        /// </summary>
        public PurchaseConfirm()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// No format is enforced on dateOfBirth here; it is stored exactly as passed.
        /// </summary>
        public PurchaseConfirm(string dateOfBirth)
        {
            this.ApiName = "purchase_confirm";
            this.Request = new RequestBody(dateOfBirth);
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
            [SerializeField] private string date_of_birth;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string dateOfBirth)
            {
                this.date_of_birth = dateOfBirth;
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
                public class PlayerData
                {
                    /// <summary>
                    /// Taken from the reply's player object; a missing key reads as 0.
                    /// </summary>
                    [SerializeField] private int purchase_rank;
                    public int PurchaseRank { get{return this.purchase_rank;} }
                }

                [SerializeField] private PlayerData player;
                public PlayerData Player { get{return this.player;} }
            }
        }
    }
}
