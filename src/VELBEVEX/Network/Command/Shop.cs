/*
 * Requests the shop list via the shop call, which takes no parameters. The reply gives the
 * player's purchase rank, VIP rank, icon id and the price to the next VIP rank, plus a list of
 * shops and a list of banners. Unlike the ship commands, this class defines no typed
 * OnRequestAsObservable wrapper. Callers use the base class's generic form directly.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ショップ一覧取得
    ///<summary>
    public class Shop : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public Shop()
        {
            this.ApiName = "shop";
            // The request body holds only the api field, since this call sends no parameters of
            // its own.
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            // Malformed JSON throws from JsonUtility before either property is assigned.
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

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int purchase_rank;
                    [SerializeField] private int vip_rank;
                    [SerializeField] private int icon_id;
                    /// <summary>
                    /// The price to the next VIP rank is an int taken as is; this code does not
                    /// compute it from the ranks.
                    /// </summary>
                    [SerializeField] private int next_vip_rank_price;
                    public int PurchaseRank { get{return this.purchase_rank;} }
                    public int VipRank { get{return this.vip_rank;} }
                    public int IconId { get{return this.icon_id;} }
                    public int NextVipRankPrice { get{return this.next_vip_rank_price;} }
                }

                [Serializable]
                public class ShopData
                {
                    [SerializeField] private int id;
                    [SerializeField] private string name;
                    /// <summary>
                    /// The new-marker flag comes per shop entry from the server; nothing here
                    /// tracks whether a shop was already seen.
                    /// </summary>
                    [SerializeField] private bool is_new;
                    public int Id { get{return this.id;} }
                    public string Name { get{return this.name;} }
                    public bool IsNew { get{return this.is_new;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private ShopData[] shop_list;
                /// <summary>
                /// Banners use the shared Common.BannerData type, and their array order is kept as
                /// received.
                /// </summary>
                [SerializeField] private Common.BannerData[] banner_list;
                public PlayerData Player { get{return this.player;} }
                public ShopData[] ShopList { get{return this.shop_list;} }
                public Common.BannerData[] BannerList { get{return this.banner_list;} }
            }
        }
    }
}
