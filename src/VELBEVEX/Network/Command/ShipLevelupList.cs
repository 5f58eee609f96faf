/*
 * Fetches the ships that can be levelled up, with each ship's next level, status and cost,
 * together with the player's currency, steel and bulk VIP rank. The request has no parameters.
 * OnRequestAsObservable gives a stream typed to this command. SetResponseBody parses the reply
 * with JsonUtility and exposes the typed payload as ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船レベルアップ一覧取得
    ///<summary>
    public class ShipLevelupList : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public ShipLevelupList()
        {
            this.ApiName = "ship_levelup_list";
            // The body has only the api field, so there are no caller-supplied parameters.
            this.Request = new RequestBody();
        }

        /// <summary>
        /// Uses this class as the type argument, so subscribers receive a ShipLevelupList without
        /// casting.
        /// </summary>
        public IObservable<ShipLevelupList> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipLevelupList>();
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

            /// <summary>
            /// The setter stores null through as when the value is not a BasicData.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    /// <summary>
                    /// These holdings pair with need_currency and need_steel on each
                    /// LevelupShipData; this class never compares them.
                    /// </summary>
                    [SerializeField] private int currency;
                    [SerializeField] private int steel;
                    [SerializeField] private int bulk_vip_rank;
                    public int Currency { get{return this.currency;} }
                    public int Steel { get{return this.steel;} }
                    public int BulkVipRank { get{return this.bulk_vip_rank;} }
                }

                [Serializable]
                public class LevelupShipData
                {
                    /// <summary>
                    /// A long, the same type ShipLevelupBulkInfo takes as its ship id, so an
                    /// entry's ShipId can be passed straight to it.
                    /// </summary>
                    [SerializeField] private long ship_id;
                    [SerializeField] private int level;
                    /// <summary>
                    /// An int array whose length and order come from the server.
                    /// </summary>
                    [SerializeField] private int[] status;
                    [SerializeField] private int need_currency;
                    [SerializeField] private int need_steel;
                    public long ShipId { get{return this.ship_id;} }
                    public int Level { get{return this.level;} }
                    public int[] Status { get{return this.status;} }
                    public int NeedCurrency { get{return this.need_currency;} }
                    public int NeedSteel { get{return this.need_steel;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// One entry per ship in the order they appear in the JSON; nothing here removes
                /// duplicate ship_id values.
                /// </summary>
                [SerializeField] private LevelupShipData[] levelup_ship_list;
                public PlayerData Player { get{return this.player;} }
                public LevelupShipData[] LevelupShipList { get{return this.levelup_ship_list;} }
            }
        }
    }
}
