/*
 * Wraps the ship_levelup_play server call. The constructor fixes the API name and builds a request
 * body from the ship id and level-up type, and SetResponseBody later turns the server's JSON reply
 * into typed objects. ResponseData stays null until SetResponseBody has run. After that it exposes
 * the player's currency and steel, the updated ship record, and a level-up entry with the ship's
 * level, status array and currency and steel costs.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船レベルアップ
    ///<summary>
    public class ShipLevelupPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form delegates with ship id 0 and level-up type 0, so the command
        /// still gets its API name and a non-null request body.
        /// </summary>
        public ShipLevelupPlay()
            : this(0, 0)
        {
        }

        public ShipLevelupPlay(long shipId, int levelupType)
        {
            this.ApiName = "ship_levelup_play";
            this.Request = new RequestBody(shipId, levelupType);
        }

        /// <summary>
        /// Thin typed wrapper over the base class's generic OnRequestAsObservable, so subscribers
        /// receive this command as ShipLevelupPlay without casting.
        /// </summary>
        public IObservable<ShipLevelupPlay> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipLevelupPlay>();
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility fills fields whose names match the JSON keys exactly, which is why every
            // response field below is spelled in snake_case. Malformed JSON throws here, before
            // either property is assigned.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast cannot meet another subtype, because ResponseBody keeps its data in a field
            // typed BasicData.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private long ship_id;
            [SerializeField] private int levelup_type;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, int levelupType)
            {
                this.ship_id = shipId;
                this.levelup_type = levelupType;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter uses `as`, so assigning any ResponseDataBase that is not a BasicData
            /// stores null rather than throwing.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int currency;
                    [SerializeField] private int steel;
                    public int Currency { get{return this.currency;} }
                    public int Steel { get{return this.steel;} }
                }

                [Serializable]
                public class LevelupShipData
                {
                    [SerializeField] private long ship_id;
                    [SerializeField] private int level;
                    /// <summary>
                    /// Status comes through as a bare int array; its length and element order are
                    /// whatever the JSON holds, and nothing here checks them.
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
                [SerializeField] private Common.ShipData update_ship;
                [SerializeField] private LevelupShipData levelup_ship;
                public PlayerData Player { get{return this.player;} }
                public Common.ShipData UpdateShip { get{return this.update_ship;} }
                public LevelupShipData LevelupShip { get{return this.levelup_ship;} }
            }
        }
    }
}
