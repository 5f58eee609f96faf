/*
 * Requests pvp_sally_info for one opponent id and parses three groups of data. The player group
 * has the food item, stamina, main fleet id, ticket and ration recipe ids. The opponent group has
 * the code, name, point gain, capability, formation and ship list. The master group lists ration
 * recipes. The constructor sets ApiName and the request, and SetResponseBody parses the reply with
 * JsonUtility into ResponseBase and ResponseData, which is null until then. Private field names
 * are the JSON keys.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///演習出撃情報取得
    ///<summary>
    public class PvpSallyInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The default constructor sends enemy_id 0.
        /// </summary>
        public PvpSallyInfo()
            : this(0)
        {
        }

        public PvpSallyInfo(int enemyId)
        {
            this.ApiName = "pvp_sally_info";
            this.Request = new RequestBody(enemyId);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast yields the BasicData field or null and never throws.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            /// <summary>
            /// Only the id is sent; nothing here checks it against any opponent list.
            /// </summary>
            [SerializeField] private int enemy_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int enemyId)
            {
                this.enemy_id = enemyId;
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
                    [SerializeField] private Common.ItemData food;
                    /// <summary>
                    /// A single StaminaData, not an array as in Pvp's PlayerData, so the reply must
                    /// send an object under the stamina key.
                    /// </summary>
                    [SerializeField] private Common.StaminaData stamina;
                    [SerializeField] private int main_fleet_id;
                    [SerializeField] private Common.ItemData ticket;
                    /// <summary>
                    /// Plain ids. master.ration_recipe_list in the same reply carries
                    /// RationRecipeData objects, and nothing here joins the two.
                    /// </summary>
                    [SerializeField] private int[] ration_recipe_ids;
                    public Common.ItemData Food { get{return this.food;} }
                    public Common.StaminaData Stamina { get{return this.stamina;} }
                    public int MainFleetId { get{return this.main_fleet_id;} }
                    public Common.ItemData Ticket { get{return this.ticket;} }
                    public int[] RationRecipeIds { get{return this.ration_recipe_ids;} }
                }

                [Serializable]
                public class EnemyData
                {
                    /// <summary>
                    /// Unlike Pvp's EnemyData, this class carries a string code and no enemy_id.
                    /// </summary>
                    [SerializeField] private string code;
                    [SerializeField] private string name;
                    [SerializeField] private int get_ranking_point;
                    [SerializeField] private int capability;
                    [SerializeField] private int formation_id;
                    [SerializeField] private Common.ShipData[] ship_list;
                    public string Code { get{return this.code;} }
                    public string Name { get{return this.name;} }
                    public int GetRankingPoint { get{return this.get_ranking_point;} }
                    public int Capability { get{return this.capability;} }
                    public int FormationId { get{return this.formation_id;} }
                    public Common.ShipData[] ShipList { get{return this.ship_list;} }
                }

                [Serializable]
                public class MasterData
                {
                    [SerializeField] private Common.RationRecipeData[] ration_recipe_list;
                    public Common.RationRecipeData[] RationRecipeList { get{return this.ration_recipe_list;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private EnemyData enemy;
                [SerializeField] private MasterData master;
                public PlayerData Player { get{return this.player;} }
                public EnemyData Enemy { get{return this.enemy;} }
                public MasterData Master { get{return this.master;} }
            }
        }
    }
}
