/*
 * Command for the "battle_competition_result" API, which reports a finished battle: the same ids,
 * rations and friend code as the play command, plus the win flag, quota flags, total damage and
 * defeated enemy slots. The response carries the contribution points earned, manual data and lists
 * of updated items, ships, crew and parts, which callers use to refresh their local state. The
 * JSON is parsed with JsonUtility, which matches keys to the serialized field names, and only the
 * base body and typed data are kept.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///争奪戦戦闘結果
    ///<summary>
    public class BattleCompetitionResult : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Defaults to zero ids, win flag and damage, empty arrays for rations, quotas and defeated
        /// slots, and an empty friend code.
        /// </summary>
        public BattleCompetitionResult()
            : this(0, 0, 0, 0, new int[0], string.Empty, 0, new int[0], 0, new int[0])
        {
        }

        public BattleCompetitionResult(int competitionId, int stageId, int fleetId, int formationId, int[] rationIds, string friendCode, int isWin, int[] isQuotas, int totalDamage, int[] defeatEnemySlots)
        {
            this.ApiName = "battle_competition_result";
            this.Request = new RequestBody(competitionId, stageId, fleetId, formationId, rationIds, friendCode, isWin, isQuotas, totalDamage, defeatEnemySlots);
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
            [SerializeField] private int competition_id;
            [SerializeField] private int stage_id;
            [SerializeField] private int fleet_id;
            [SerializeField] private int formation_id;
            [SerializeField] private int[] ration_ids;
            [SerializeField] private string friend_code;
            /// <summary>
            /// The win flag is sent as an int under "is_win", not as a bool.
            /// </summary>
            [SerializeField] private int is_win;
            [SerializeField] private int[] is_quotas;
            [SerializeField] private int total_damage;
            [SerializeField] private int[] defeat_enemy_slots;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int competitionId, int stageId, int fleetId, int formationId, int[] rationIds, string friendCode, int isWin, int[] isQuotas, int totalDamage, int[] defeatEnemySlots)
            {
                this.competition_id = competitionId;
                this.stage_id = stageId;
                this.fleet_id = fleetId;
                this.formation_id = formationId;
                // All three arrays are stored by reference, so changes the caller makes to them
                // before the request is serialized are also sent.
                this.ration_ids = rationIds;
                this.friend_code = friendCode;
                this.is_win = isWin;
                this.is_quotas = isQuotas;
                this.total_damage = totalDamage;
                this.defeat_enemy_slots = defeatEnemySlots;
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
                public class ResultData
                {
                    /// <summary>
                    /// The three point values come straight from the server; nothing here adds or
                    /// checks them.
                    /// </summary>
                    [SerializeField] private int battle_evaluation_point;
                    [SerializeField] private int bonus_contribution_point;
                    [SerializeField] private int total_contribution_point;
                    public int BattleEvaluationPoint { get{return this.battle_evaluation_point;} }
                    public int BonusContributionPoint { get{return this.bonus_contribution_point;} }
                    public int TotalContributionPoint { get{return this.total_contribution_point;} }
                }

                [SerializeField] private ResultData result;
                [SerializeField] private Common.ManualData manual;
                /// <summary>
                /// Only the entries that changed in this battle, in the server's order.
                /// </summary>
                [SerializeField] private Common.ItemData[] update_item_list;
                [SerializeField] private Common.ShipData[] update_ship_list;
                [SerializeField] private Common.CrewData[] update_crew_list;
                [SerializeField] private Common.PartsData[] update_parts_list;
                public ResultData Result { get{return this.result;} }
                public Common.ManualData Manual { get{return this.manual;} }
                public Common.ItemData[] UpdateItemList { get{return this.update_item_list;} }
                public Common.ShipData[] UpdateShipList { get{return this.update_ship_list;} }
                public Common.CrewData[] UpdateCrewList { get{return this.update_crew_list;} }
                public Common.PartsData[] UpdatePartsList { get{return this.update_parts_list;} }
            }
        }
    }
}
