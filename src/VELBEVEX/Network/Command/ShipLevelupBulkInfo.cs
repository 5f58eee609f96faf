/*
 * Fetches the bulk level-up details for one ship. The constructor sends the long ship id.
 * OnRequestAsObservable gives a stream typed to this command. SetResponseBody parses the JSON with
 * JsonUtility into ResponseBase and ResponseData. The payload is a single record with the reached
 * level, a status array, and the currency and steel needed.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船一括レベルアップ情報取得
    ///<summary>
    public class ShipLevelupBulkInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the main constructor, so the request carries ship id 0.
        /// </summary>
        public ShipLevelupBulkInfo()
            : this(0)
        {
        }

        public ShipLevelupBulkInfo(long shipId)
        {
            this.ApiName = "ship_levelup_bulk_info";
            this.Request = new RequestBody(shipId);
        }

        public IObservable<ShipLevelupBulkInfo> OnRequestAsObservable()
        {
            // Passes this class as the type argument, so the observable is typed as
            // ShipLevelupBulkInfo.
            return this.OnRequestAsObservable<ShipLevelupBulkInfo>();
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
            [SerializeField] private long ship_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId)
            {
                this.ship_id = shipId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Narrowing with as leaves the field null when the value is not a BasicData.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class BulkLevelupShipData
                {
                    [SerializeField] private int level;
                    /// <summary>
                    /// An int array whose length and order come from the server.
                    /// </summary>
                    [SerializeField] private int[] status;
                    [SerializeField] private int need_currency;
                    [SerializeField] private int need_steel;
                    public int Level { get{return this.level;} }
                    public int[] Status { get{return this.status;} }
                    public int NeedCurrency { get{return this.need_currency;} }
                    public int NeedSteel { get{return this.need_steel;} }
                }

                /// <summary>
                /// Holds one object rather than a list, and that object has no ship_id field, so
                /// the ship is identified only by the request.
                /// </summary>
                [SerializeField] private BulkLevelupShipData bulk_levelup_ship;
                public BulkLevelupShipData BulkLevelupShip { get{return this.bulk_levelup_ship;} }
            }
        }
    }
}
