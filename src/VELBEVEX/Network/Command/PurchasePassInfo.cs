/*
 * Fetches pass purchase status and the list of passes on sale with the purchase_pass_info api. The
 * request has no fields beyond api. SetResponseBody parses the reply and exposes ResponseData. It
 * holds the player's ingots, purchase and VIP ranks, icon, next-rank price and current pass. It
 * also holds the purchase counts and PassData entries, each with an id, a product id and a price.
 * This class declares no typed OnRequestAsObservable wrapper.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///パス情報取得
    ///<summary>
    public class PurchasePassInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Takes no arguments: the request declares no fields of its own besides api.
        /// </summary>
        public PurchasePassInfo()
        {
            this.ApiName = "purchase_pass_info";
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility fills each pass_list element from the matching JSON object; keys absent
            // from an element leave that field at its default.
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
            /// The setter keeps a value only if it is a BasicData; anything else leaves data null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int charge_ingot;
                    [SerializeField] private int free_ingot;
                    [SerializeField] private int purchase_rank;
                    [SerializeField] private int vip_rank;
                    [SerializeField] private int icon_id;
                    [SerializeField] private int next_vip_rank_price;
                    /// <summary>
                    /// Typed as plain Common.PassInfoData, without the get_ingot field that the buy
                    /// reply adds; JsonUtility ignores a get_ingot key here.
                    /// </summary>
                    [SerializeField] private Common.PassInfoData purchased_pass;
                    public int ChargeIngot { get{return this.charge_ingot;} }
                    public int FreeIngot { get{return this.free_ingot;} }
                    public int PurchaseRank { get{return this.purchase_rank;} }
                    public int VipRank { get{return this.vip_rank;} }
                    public int IconId { get{return this.icon_id;} }
                    public int NextVipRankPrice { get{return this.next_vip_rank_price;} }
                    public Common.PassInfoData PurchasedPass { get{return this.purchased_pass;} }
                }

                [Serializable]
                public class PassData
                {
                    [SerializeField] private int id;
                    /// <summary>
                    /// A string id kept apart from the numeric Id; both are passed through
                    /// unchanged.
                    /// </summary>
                    [SerializeField] private string product_id;
                    [SerializeField] private int price;
                    public int Id { get{return this.id;} }
                    public string ProductId { get{return this.product_id;} }
                    public int Price { get{return this.price;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// Both purchase counts are passed through as sent; no limit check is made here.
                /// </summary>
                [SerializeField] private int current_purchase;
                [SerializeField] private int max_purchase;
                [SerializeField] private PassData[] pass_list;
                public PlayerData Player { get{return this.player;} }
                public int CurrentPurchase { get{return this.current_purchase;} }
                public int MaxPurchase { get{return this.max_purchase;} }
                public PassData[] PassList { get{return this.pass_list;} }
            }
        }
    }
}
