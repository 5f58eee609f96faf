/*
 * Fetches the "player" API with an empty request and parses the player's full state: master data,
 * profile and balances, formations, ships, crew, parts, fleets, completion times and primary
 * materials. The constructor fixes ApiName and RequestBody, and OnRequestAsObservable returns the
 * typed stream. SetResponseBody deserializes the JSON with JsonUtility and keeps it as both
 * ResponseBase and ResponseData. FleetData holds its ships and formation only as ids (long
 * ship_ids, int formation_id), not as nested objects.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プレイヤー情報取得
    ///<summary>
    public class Player : CommandBase
    {
        /// <summary>
        /// Set only by SetResponseBody, so it stays null until a response has been parsed.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public Player()
        {
            this.ApiName = "player";
            this.Request = new RequestBody();
        }

        public IObservable<Player> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<Player>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast cannot fail because Data always returns the BasicData field.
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
            /// The as-cast in the setter stores null for any ResponseDataBase other than this
            /// BasicData.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    /// <summary>
                    /// JsonUtility fills each private field from the JSON key spelled the same, so
                    /// icon_id feeds IconId; int keys absent from the JSON leave these fields at 0.
                    /// </summary>
                    [SerializeField] private string name;
                    [SerializeField] private string code;
                    [SerializeField] private int icon_id;
                    [SerializeField] private int vip_rank;
                    [SerializeField] private int purchase_rank;
                    [SerializeField] private int level;
                    [SerializeField] private int grade;
                    /// <summary>
                    /// current_exp and max_exp arrive as separate raw ints and nothing here derives
                    /// a ratio from them. Dividing them needs a cast: 30 / 120 is 0 in integer
                    /// arithmetic but 0.25 after casting to float.
                    /// </summary>
                    [SerializeField] private int current_exp;
                    [SerializeField] private int max_exp;
                    [SerializeField] private int currency;
                    [SerializeField] private int ingot;
                    [SerializeField] private int exchange_point;
                    [SerializeField] private Common.ContentsLimitData contents_limit;
                    [SerializeField] private Common.ContentsLockData contents_lock;
                    public string Name { get{return this.name;} }
                    public string Code { get{return this.code;} }
                    public int IconId { get{return this.icon_id;} }
                    public int VipRank { get{return this.vip_rank;} }
                    public int PurchaseRank { get{return this.purchase_rank;} }
                    public int Level { get{return this.level;} }
                    public int Grade { get{return this.grade;} }
                    public int CurrentExp { get{return this.current_exp;} }
                    public int MaxExp { get{return this.max_exp;} }
                    public int Currency { get{return this.currency;} }
                    public int Ingot { get{return this.ingot;} }
                    public int ExchangePoint { get{return this.exchange_point;} }
                    public Common.ContentsLimitData ContentsLimit { get{return this.contents_limit;} }
                    public Common.ContentsLockData ContentsLock { get{return this.contents_lock;} }
                }

                [Serializable]
                public class FormationData
                {
                    [SerializeField] private int id;
                    public int Id { get{return this.id;} }
                }

                [Serializable]
                public class FleetData
                {
                    [SerializeField] private int id;
                    /// <summary>
                    /// Ship ids are long, like the part ids in PartsSellPlay, while the fleet and
                    /// formation ids are int.
                    /// </summary>
                    [SerializeField] private long[] ship_ids;
                    [SerializeField] private int formation_id;
                    [SerializeField] private int release_level;
                    public int Id { get{return this.id;} }
                    public long[] ShipIds { get{return this.ship_ids;} }
                    public int FormationId { get{return this.formation_id;} }
                    public int ReleaseLevel { get{return this.release_level;} }
                }

                /// <summary>
                /// These nine fields map one-to-one to the keys under data, such as ship_list and
                /// fleet_list; renaming a field breaks that mapping because JsonUtility matches by
                /// field name, not by property name.
                /// </summary>
                [SerializeField] private Common.MasterData master;
                [SerializeField] private PlayerData player;
                [SerializeField] private FormationData[] formation_list;
                [SerializeField] private Common.ShipData[] ship_list;
                [SerializeField] private Common.CrewData[] crew_list;
                [SerializeField] private Common.PartsData[] parts_list;
                [SerializeField] private FleetData[] fleet_list;
                [SerializeField] private Common.CompleteTimeInfoData complete_time_info;
                [SerializeField] private Common.ItemData[] primary_material_list;
                public Common.MasterData Master { get{return this.master;} }
                public PlayerData Player { get{return this.player;} }
                public FormationData[] FormationList { get{return this.formation_list;} }
                public Common.ShipData[] ShipList { get{return this.ship_list;} }
                public Common.CrewData[] CrewList { get{return this.crew_list;} }
                public Common.PartsData[] PartsList { get{return this.parts_list;} }
                public FleetData[] FleetList { get{return this.fleet_list;} }
                public Common.CompleteTimeInfoData CompleteTimeInfo { get{return this.complete_time_info;} }
                public Common.ItemData[] PrimaryMaterialList { get{return this.primary_material_list;} }
            }
        }
    }
}
