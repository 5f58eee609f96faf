/*
 * Sends a purchase request for one shop item and parses the server's reply. The constructor fixes
 * the endpoint name and wraps the item id in a RequestBody. Once a reply arrives, SetResponseBody
 * parses the JSON with Unity's JsonUtility into ResponseBody. It stores that one object twice: as
 * the base-typed ResponseBase and as the typed ResponseData. The reply carries the player's three
 * balances, a present flag, arrays of changed items, ships, crew and parts, and the item's current
 * shop entry.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ショップ商品購入
    ///<summary>
    public class ShopItemBuy : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody has run. After that it is the same object returned by the
        /// parsed body's Data, so read it only once a reply has been set.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the id constructor with 0, so an instance made without arguments still has
        /// ApiName and Request set.
        /// </summary>
        public ShopItemBuy()
            : this(0)
        {
        }

        public ShopItemBuy(int shopItemId)
        {
            // Fixed endpoint name for this command; it never depends on the constructor arguments.
            this.ApiName = "shop_item_buy";
            // Built once here. RequestBody keeps shop_item_id private with no setter, so the id
            // cannot be changed afterwards.
            this.Request = new RequestBody(shopItemId);
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility matches JSON keys to the serialized field names declared below and
            // ignores keys with no matching field. The snake_case field names therefore have to
            // equal the reply's keys exactly.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            // Keeps the whole parsed body, including whatever ResponseBodyBase declares, under the
            // base-typed property.
            this.ResponseBase = body;
            // The cast cannot throw: Data only ever returns the BasicData field, so this yields
            // that object or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// Backing field for the overridden Api property. It is marked serialized, so its value
            /// belongs to the request's serialized form next to shop_item_id.
            /// </summary>
            [SerializeField] private ApiBase api;
            /// <summary>
            /// Serialized fields are keyed by their names, so renaming this changes the request's
            /// field name.
            /// </summary>
            [SerializeField] private int shop_item_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int shopItemId)
            {
                this.shop_item_id = shopItemId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            /// <summary>
            /// Typed as BasicData rather than the base type, so JsonUtility, which picks the
            /// field's declared type, fills the concrete class.
            /// </summary>
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter uses 'as', so assigning a ResponseDataBase of any other type stores null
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
                    /// Three separate balances returned with the reply; nothing here combines
                    /// charge and free amounts.
                    /// </summary>
                    [SerializeField] private int charge_ingot;
                    [SerializeField] private int free_ingot;
                    [SerializeField] private int exchange_point;
                    public int ChargeIngot { get{return this.charge_ingot;} }
                    public int FreeIngot { get{return this.free_ingot;} }
                    public int ExchangePoint { get{return this.exchange_point;} }
                }

                /// <summary>
                /// Declared separately from ShopItemList's ShopItemData. The two have the same
                /// fields but are distinct types and cannot be assigned to each other.
                /// </summary>
                [Serializable]
                public class ShopItemData
                {
                    [SerializeField] private int id;
                    [SerializeField] private string name;
                    [SerializeField] private int cost_type;
                    [SerializeField] private int cost;
                    [SerializeField] private string cost_name;
                    [SerializeField] private string description;
                    [SerializeField] private bool is_limit;
                    [SerializeField] private int stock;
                    /// <summary>
                    /// A long, unlike the int fields around it, so values beyond int range parse
                    /// without loss; it is stored as received.
                    /// </summary>
                    [SerializeField] private long end_time;
                    [SerializeField] private bool is_sale;
                    public int Id { get{return this.id;} }
                    public string Name { get{return this.name;} }
                    public int CostType { get{return this.cost_type;} }
                    public int Cost { get{return this.cost;} }
                    public string CostName { get{return this.cost_name;} }
                    public string Description { get{return this.description;} }
                    public bool IsLimit { get{return this.is_limit;} }
                    public int Stock { get{return this.stock;} }
                    public long EndTime { get{return this.end_time;} }
                    public bool IsSale { get{return this.is_sale;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private bool is_present;
                /// <summary>
                /// Changed records come back as one array per kind, using the shared Common element
                /// types that other commands also return.
                /// </summary>
                [SerializeField] private Common.ItemData[] update_item_list;
                [SerializeField] private Common.ShipData[] update_ship_list;
                [SerializeField] private Common.CrewData[] update_crew_list;
                [SerializeField] private Common.PartsData[] update_parts_list;
                /// <summary>
                /// The single item's shop entry, with the same shape as the entries in a shop list
                /// reply.
                /// </summary>
                [SerializeField] private ShopItemData shop_item;
                public PlayerData Player { get{return this.player;} }
                public bool IsPresent { get{return this.is_present;} }
                public Common.ItemData[] UpdateItemList { get{return this.update_item_list;} }
                public Common.ShipData[] UpdateShipList { get{return this.update_ship_list;} }
                public Common.CrewData[] UpdateCrewList { get{return this.update_crew_list;} }
                public Common.PartsData[] UpdatePartsList { get{return this.update_parts_list;} }
                public ShopItemData ShopItem { get{return this.shop_item;} }
            }
        }
    }
}
