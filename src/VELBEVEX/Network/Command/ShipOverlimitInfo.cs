/*
 * Queries ship_overlimit_info for a single ship and exposes the parsed reply. The reply carries
 * the player's currency, the ship's current overlimit experience, an added-capability figure, and
 * a list of material ships, each with added and bonus overlimit experience. The command only reads
 * figures. ShipOverlimitPlay in this namespace is the command whose request carries a ship id with
 * an array of material ship ids. ResponseData is null until SetResponseBody has parsed a reply.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船限界突破情報取得
    ///<summary>
    public class ShipOverlimitInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Delegates with ship id 0, so the request body is never null.
        /// </summary>
        public ShipOverlimitInfo()
            : this(0)
        {
        }

        public ShipOverlimitInfo(long shipId)
        {
            this.ApiName = "ship_overlimit_info";
            this.Request = new RequestBody(shipId);
        }

        public IObservable<ShipOverlimitInfo> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipOverlimitInfo>();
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

            /// <summary>
            /// The api field is reachable only through this protected override of a property the
            /// base type declares.
            /// </summary>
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

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int currency;
                    public int Currency { get{return this.currency;} }
                }

                [Serializable]
                public class MaterialShipData
                {
                    [SerializeField] private long ship_id;
                    /// <summary>
                    /// Added and bonus experience arrive as separate ints; nothing in this class
                    /// sums them.
                    /// </summary>
                    [SerializeField] private int add_overlimit_exp;
                    [SerializeField] private int bonus_overlimit_exp;
                    public long ShipId { get{return this.ship_id;} }
                    public int AddOverlimitExp { get{return this.add_overlimit_exp;} }
                    public int BonusOverlimitExp { get{return this.bonus_overlimit_exp;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private int overlimit_exp;
                [SerializeField] private int add_capability;
                /// <summary>
                /// Entries keep the order of the JSON array; nothing here sorts, filters or removes
                /// duplicates.
                /// </summary>
                [SerializeField] private MaterialShipData[] material_ship_list;
                public PlayerData Player { get{return this.player;} }
                public int OverlimitExp { get{return this.overlimit_exp;} }
                public int AddCapability { get{return this.add_capability;} }
                public MaterialShipData[] MaterialShipList { get{return this.material_ship_list;} }
            }
        }
    }
}
