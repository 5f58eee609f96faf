/*
 * Fetches what evolving one ship involves and exposes the parsed reply. The constructor sends a
 * long ship id. OnRequestAsObservable gives callers a stream typed to this command.
 * SetResponseBody parses the JSON with JsonUtility into ResponseBase and ResponseData. The reply
 * shows the ship before and after evolution, the currency and secondary materials needed, and the
 * player's current currency and materials.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船進化情報取得
    ///<summary>
    public class ShipEvolutionInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the main constructor, so the request carries ship id 0.
        /// </summary>
        public ShipEvolutionInfo()
            : this(0)
        {
        }

        /// <summary>
        /// Ship ids are long here, unlike the int quest and stage ids.
        /// </summary>
        public ShipEvolutionInfo(long shipId)
        {
            this.ApiName = "ship_evolution_info";
            this.Request = new RequestBody(shipId);
        }

        /// <summary>
        /// Calls the generic base method with this class as the type argument, so subscribers
        /// receive a ShipEvolutionInfo and need no cast.
        /// </summary>
        public IObservable<ShipEvolutionInfo> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipEvolutionInfo>();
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

            /// <summary>
            /// The as in the setter stores null for any value that is not a BasicData.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    /// <summary>
                    /// These are the player's holdings; comparing them with need_currency and
                    /// need_secondary_material_list is left to callers.
                    /// </summary>
                    [SerializeField] private int currency;
                    [SerializeField] private Common.ItemData[] secondary_material_list;
                    public int Currency { get{return this.currency;} }
                    public Common.ItemData[] SecondaryMaterialList { get{return this.secondary_material_list;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// The before and after records are both full Common.ShipData objects returned for
                /// the same request.
                /// </summary>
                [SerializeField] private Common.ShipData evolution_ship_before;
                [SerializeField] private Common.ShipData evolution_ship_after;
                [SerializeField] private int need_currency;
                [SerializeField] private Common.ItemData[] need_secondary_material_list;
                public PlayerData Player { get{return this.player;} }
                public Common.ShipData EvolutionShipBefore { get{return this.evolution_ship_before;} }
                public Common.ShipData EvolutionShipAfter { get{return this.evolution_ship_after;} }
                public int NeedCurrency { get{return this.need_currency;} }
                public Common.ItemData[] NeedSecondaryMaterialList { get{return this.need_secondary_material_list;} }
            }
        }
    }
}
