/*
 * Sends a "parts_sell_play" request with a batch of part ids and parses the ids the reply lists
 * under sell_parts_ids, together with the player's screw balance. The id array is fixed at
 * construction. SetResponseBody later deserializes the reply with JsonUtility into ResponseBase
 * and the typed ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艤装売却
    ///<summary>
    public class PartsSellPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Passes an empty array instead of null, so the parameterless command holds a zero-length
        /// id list.
        /// </summary>
        public PartsSellPlay()
            : this(new long[0])
        {
        }

        public PartsSellPlay(long[] partsIds)
        {
            this.ApiName = "parts_sell_play";
            this.Request = new RequestBody(partsIds);
        }

        public IObservable<PartsSellPlay> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<PartsSellPlay>();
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
            [SerializeField] private long[] parts_ids;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long[] partsIds)
            {
                // Stores the caller's array reference without copying, so changing that array
                // before the request is serialized changes what is sent.
                this.parts_ids = partsIds;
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
                    /// The only player value in this response, read as an int from the screw key.
                    /// </summary>
                    [SerializeField] private int screw;
                    public int Screw { get{return this.screw;} }
                }

                [SerializeField] private long[] sell_parts_ids;
                [SerializeField] private PlayerData player;
                public long[] SellPartsIds { get{return this.sell_parts_ids;} }
                public PlayerData Player { get{return this.player;} }
            }
        }
    }
}
