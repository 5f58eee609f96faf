/*
 * Sends a product id to the debug_purchase API. It reads back the player's ingot balances, VIP
 * rank, icon, next-rank price and any purchased pass, together with purchase counters and VIP
 * rank-up details. The request holds only the product id next to api. SetResponseBody stores the
 * parsed body and its typed data, and ResponseData is null until then.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///デバッグ: 課金
    ///<summary>
    public class DebugPurchase : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Uses an empty string, not null, as the product id.
        /// </summary>
        public DebugPurchase()
            : this(string.Empty)
        {
        }

        public DebugPurchase(string productId)
        {
            this.ApiName = "debug_purchase";
            this.Request = new RequestBody(productId);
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
            /// <summary>
            /// The id is sent as given, with no check for empty or unknown values.
            /// </summary>
            [SerializeField] private string product_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string productId)
            {
                this.product_id = productId;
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
                    [Serializable]
                    public class PurchasedPassData : Common.PassInfoData
                    {
                        [SerializeField] private int get_ingot;
                        public int GetIngot { get{return this.get_ingot;} }
                    }

                    /// <summary>
                    /// charge_ingot and free_ingot are separate fields with no total provided, so
                    /// callers add them if they need one.
                    /// </summary>
                    [SerializeField] private int charge_ingot;
                    [SerializeField] private int free_ingot;
                    [SerializeField] private int vip_rank;
                    [SerializeField] private int icon_id;
                    [SerializeField] private int next_vip_rank_price;
                    [SerializeField] private PurchasedPassData purchased_pass;
                    public int ChargeIngot { get{return this.charge_ingot;} }
                    public int FreeIngot { get{return this.free_ingot;} }
                    public int VipRank { get{return this.vip_rank;} }
                    public int IconId { get{return this.icon_id;} }
                    public int NextVipRankPrice { get{return this.next_vip_rank_price;} }
                    public PurchasedPassData PurchasedPass { get{return this.purchased_pass;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// current_purchase and max_purchase come as two plain ints; nothing here limits
                /// one by the other.
                /// </summary>
                [SerializeField] private int current_purchase;
                [SerializeField] private int max_purchase;
                /// <summary>
                /// is_vip_rankup is a separate flag from vip_rankup_info, and nothing here ties the
                /// two together.
                /// </summary>
                [SerializeField] private bool is_vip_rankup;
                [SerializeField] private CommonVip.VipRankupInfoData vip_rankup_info;
                public PlayerData Player { get{return this.player;} }
                public int CurrentPurchase { get{return this.current_purchase;} }
                public int MaxPurchase { get{return this.max_purchase;} }
                public bool IsVipRankup { get{return this.is_vip_rankup;} }
                public CommonVip.VipRankupInfoData VipRankupInfo { get{return this.vip_rankup_info;} }
            }
        }
    }
}
