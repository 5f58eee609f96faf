/*
 * Builds the purchase_product_list request and turns the server's JSON reply into typed data; the
 * request carries nothing beyond the inherited api block. The constructor fixes ApiName and
 * Request. SetResponseBody is then called with the reply text. It parses the text with Unity's
 * JsonUtility, stores the whole body in ResponseBase and stores the typed payload in ResponseData.
 * The nested classes mirror the JSON shape of the reply, so each private serialized field name is
 * the JSON key it is read from.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///課金商品一覧取得
    ///<summary>
    public class PurchaseProductList : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody has run. After that it is the same object as
        /// ResponseBase.Data, only typed as BasicData.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public PurchaseProductList()
        {
            this.ApiName = "purchase_product_list";
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // This cast cannot fail, because the Data getter returns the BasicData field itself,
            // so the result is that object or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// Serialized under the key api. The override below lets code in RequestBodyBase read
            /// and write it through Api.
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
            /// The setter's as-cast turns any ResponseDataBase that is not a BasicData into null
            /// instead of throwing.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    /// <summary>
                    /// JsonUtility fills fields by exact name, so renaming charge_ingot or
                    /// free_ingot to C# style would leave them at 0 when the reply is parsed.
                    /// </summary>
                    [SerializeField] private int charge_ingot;
                    [SerializeField] private int free_ingot;
                    public int ChargeIngot { get{return this.charge_ingot;} }
                    public int FreeIngot { get{return this.free_ingot;} }
                }

                [Serializable]
                public class ProductData
                {
                    [SerializeField] private int id;
                    [SerializeField] private string product_id;
                    [SerializeField] private string name;
                    [SerializeField] private int price;
                    [SerializeField] private string description;
                    [SerializeField] private bool is_limit;
                    [SerializeField] private int stock;
                    [SerializeField] private long end_time;
                    [SerializeField] private bool is_sale;
                    [SerializeField] private int ingot;
                    public int Id { get{return this.id;} }
                    public string ProductId { get{return this.product_id;} }
                    public string Name { get{return this.name;} }
                    public int Price { get{return this.price;} }
                    public string Description { get{return this.description;} }
                    public bool IsLimit { get{return this.is_limit;} }
                    public int Stock { get{return this.stock;} }
                    public long EndTime { get{return this.end_time;} }
                    public bool IsSale { get{return this.is_sale;} }
                    public int Ingot { get{return this.ingot;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// The array keeps the order it has in the reply; nothing here sorts or filters it.
                /// </summary>
                [SerializeField] private ProductData[] product_list;
                [SerializeField] private int current_purchase;
                [SerializeField] private int max_purchase;
                public PlayerData Player { get{return this.player;} }
                public ProductData[] ProductList { get{return this.product_list;} }
                public int CurrentPurchase { get{return this.current_purchase;} }
                public int MaxPurchase { get{return this.max_purchase;} }
            }
        }
    }
}
