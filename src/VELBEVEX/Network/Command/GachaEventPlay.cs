/*
 * Plays an event gacha by sending "gacha_event_play" with a gacha id and a package id. It parses
 * the result into player currency, the updated package, newly added ships, ship master entries
 * flagged is_new, and bonus items. The event, point and rare play commands share this request and
 * reply layout. They differ only in ApiName and in the fields of PlayerData. Here PlayerData
 * reports both ingot counts and the ticket list but no friend points.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///イベント艦ガチャ実行
    ///<summary>
    public class GachaEventPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with zeros, so a default instance sends gacha 0 and package 0.
        /// </summary>
        public GachaEventPlay()
            : this(0, 0)
        {
        }

        public GachaEventPlay(int gachaId, int packageId)
        {
            this.ApiName = "gacha_event_play";
            this.Request = new RequestBody(gachaId, packageId);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // ResponseData is null until this assignment, so reading it before a reply has been
            // parsed yields null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            /// <summary>
            /// Both ids are sent exactly as passed; nothing here checks that the package belongs to
            /// the gacha.
            /// </summary>
            [SerializeField] private int gacha_id;
            [SerializeField] private int package_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int gachaId, int packageId)
            {
                this.gacha_id = gachaId;
                this.package_id = packageId;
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
                    [SerializeField] private int charge_ingot;
                    [SerializeField] private int free_ingot;
                    /// <summary>
                    /// Same element type, Common.ItemData, as bonus_list below and the ticket list
                    /// in the gacha listing.
                    /// </summary>
                    [SerializeField] private Common.ItemData[] gacha_ticket_list;
                    public int ChargeIngot { get{return this.charge_ingot;} }
                    public int FreeIngot { get{return this.free_ingot;} }
                    public Common.ItemData[] GachaTicketList { get{return this.gacha_ticket_list;} }
                }

                /// <summary>
                /// Adds is_new to the fields inherited from Common.ShipMasterData; each play
                /// command declares its own separate copy of this type.
                /// </summary>
                [Serializable]
                public class GetShipMasterData : Common.ShipMasterData
                {
                    [SerializeField] private bool is_new;
                    public bool IsNew { get{return this.is_new;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// A single CommonGacha.PackageData, not a list.
                /// </summary>
                [SerializeField] private CommonGacha.PackageData update_package;
                /// <summary>
                /// add_ship_list and get_ship_master_list are parsed as independent arrays, and
                /// nothing here ties their order or length to each other.
                /// </summary>
                [SerializeField] private Common.ShipData[] add_ship_list;
                [SerializeField] private GetShipMasterData[] get_ship_master_list;
                [SerializeField] private Common.ItemData[] bonus_list;
                public PlayerData Player { get{return this.player;} }
                public CommonGacha.PackageData UpdatePackage { get{return this.update_package;} }
                public Common.ShipData[] AddShipList { get{return this.add_ship_list;} }
                public GetShipMasterData[] GetShipMasterList { get{return this.get_ship_master_list;} }
                public Common.ItemData[] BonusList { get{return this.bonus_list;} }
            }
        }
    }
}
