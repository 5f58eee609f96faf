/*
 * Requests purchase_vip_list and exposes the reply as typed data; the request holds only the
 * inherited api block. After SetResponseBody parses the reply with JsonUtility, ResponseBase has
 * the full body and ResponseData has the payload. The payload is a list of VipData entries, each
 * with its release-action list and rank-up presents, plus a separate list of login-bonus entries.
 * Private field names are the JSON keys, so they must stay as written.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///VIP一覧取得
    ///<summary>
    public class PurchaseVipList : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody runs.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public PurchaseVipList()
        {
            this.ApiName = "purchase_vip_list";
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // This is the same object as body.Data. The cast holds because the Data getter only
            // ever returns the BasicData field.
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
            /// Assigning a ResponseDataBase of another type through this setter stores null,
            /// because of the as-cast.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class VipData
                {
                    [Serializable]
                    public class ReleaseActionData
                    {
                        [SerializeField] private string name;
                        [SerializeField] private bool is_new;
                        public string Name { get{return this.name;} }
                        public bool IsNew { get{return this.is_new;} }
                    }

                    [Serializable]
                    public class RankupPresentData : Common.ItemData
                    {
                        [SerializeField] private Common.ShipMasterData ship_info;
                        [SerializeField] private Common.CrewMasterData crew_info;
                        [SerializeField] private Common.PartsMasterData parts_info;
                        public Common.ShipMasterData ShipInfo { get{return this.ship_info;} }
                        public Common.CrewMasterData CrewInfo { get{return this.crew_info;} }
                        public Common.PartsMasterData PartsInfo { get{return this.parts_info;} }
                    }

                    [SerializeField] private int rank;
                    [SerializeField] private int icon_id;
                    [SerializeField] private ReleaseActionData[] release_action_list;
                    [SerializeField] private RankupPresentData[] rankup_present_list;
                    [SerializeField] private int release_price;
                    public int Rank { get{return this.rank;} }
                    public int IconId { get{return this.icon_id;} }
                    public ReleaseActionData[] ReleaseActionList { get{return this.release_action_list;} }
                    public RankupPresentData[] RankupPresentList { get{return this.rankup_present_list;} }
                    public int ReleasePrice { get{return this.release_price;} }
                }

                [SerializeField] private VipData[] vip_list;
                /// <summary>
                /// The element type comes from CommonHome rather than from this class, so its JSON
                /// keys are declared there.
                /// </summary>
                [SerializeField] private CommonHome.VipLoginBonusData[] vip_login_bonus_list;
                public VipData[] VipList { get{return this.vip_list;} }
                public CommonHome.VipLoginBonusData[] VipLoginBonusList { get{return this.vip_login_bonus_list;} }
            }
        }
    }
}
