/*
 * Submits an in-app purchase, as a product id and a receipt string, with the purchase_buy api and
 * parses the reply. SetResponseBody exposes ResponseData, which holds the player's charged and
 * free ingot totals, VIP rank, icon and next-rank price. It also gives the product's name and
 * price, the purchase count against a maximum, and a VIP rank-up flag with its detail record. This
 * class declares no typed OnRequestAsObservable wrapper.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///課金商品購入
    ///<summary>
    public class PurchaseBuy : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends empty strings for both the product id and the receipt.
        /// </summary>
        public PurchaseBuy()
            : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// The receipt string is stored as given; nothing here parses or checks it.
        /// </summary>
        public PurchaseBuy(string productId, string receipt)
        {
            this.ApiName = "purchase_buy";
            this.Request = new RequestBody(productId, receipt);
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility maps each JSON key to the field of the same name, including the nested
            // player and vip_rankup_info objects; missing keys leave defaults.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data always returns the field typed as BasicData, so this cast only narrows the
            // type.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// JsonUtility works on fields rather than properties, so the Api override keeps its
            /// value in this serialized field.
            /// </summary>
            [SerializeField] private ApiBase api;
            [SerializeField] private string product_id;
            [SerializeField] private string receipt;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string productId, string receipt)
            {
                this.product_id = productId;
                this.receipt = receipt;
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
                    /// Charged and free ingots arrive as separate totals; nothing here adds them,
                    /// so a combined balance such as 100 plus 20 giving 120 is for the caller to
                    /// compute.
                    /// </summary>
                    [SerializeField] private int charge_ingot;
                    [SerializeField] private int free_ingot;
                    [SerializeField] private int vip_rank;
                    [SerializeField] private int icon_id;
                    [SerializeField] private int next_vip_rank_price;
                    public int ChargeIngot { get{return this.charge_ingot;} }
                    public int FreeIngot { get{return this.free_ingot;} }
                    public int VipRank { get{return this.vip_rank;} }
                    public int IconId { get{return this.icon_id;} }
                    public int NextVipRankPrice { get{return this.next_vip_rank_price;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private string product_name;
                [SerializeField] private int product_price;
                /// <summary>
                /// Both purchase counts are passed through as sent; no limit check is made here.
                /// </summary>
                [SerializeField] private int current_purchase;
                [SerializeField] private int max_purchase;
                /// <summary>
                /// The flag and VipRankupInfo are read independently; the info record is not
                /// cleared when the flag is false.
                /// </summary>
                [SerializeField] private bool is_vip_rankup;
                [SerializeField] private CommonVip.VipRankupInfoData vip_rankup_info;
                public PlayerData Player { get{return this.player;} }
                public string ProductName { get{return this.product_name;} }
                public int ProductPrice { get{return this.product_price;} }
                public int CurrentPurchase { get{return this.current_purchase;} }
                public int MaxPurchase { get{return this.max_purchase;} }
                public bool IsVipRankup { get{return this.is_vip_rankup;} }
                public CommonVip.VipRankupInfoData VipRankupInfo { get{return this.vip_rankup_info;} }
            }
        }
    }
}
