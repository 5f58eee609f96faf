/*
 * Command for the "battle_daily_result" API, which reports a finished daily battle with its ids,
 * rations, friend code, win flag and defeated enemy slots. The response gives the rewards, manual
 * data and lists of updated items, ships, crew and parts. It differs from the competition result
 * command in sending no quota flags or total damage and in receiving rewards instead of
 * contribution points. Parsing goes through JsonUtility, which matches keys to the serialized
 * field names.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///海軍演習戦闘結果
    ///<summary>
    public class BattleDailyResult : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Defaults to zero ids and win flag, empty ration and defeated-slot arrays, and an empty
        /// friend code.
        /// </summary>
        public BattleDailyResult()
            : this(0, 0, 0, 0, new int[0], string.Empty, 0, new int[0])
        {
        }

        public BattleDailyResult(int dailyId, int stageId, int fleetId, int formationId, int[] rationIds, string friendCode, int isWin, int[] defeatEnemySlots)
        {
            this.ApiName = "battle_daily_result";
            this.Request = new RequestBody(dailyId, stageId, fleetId, formationId, rationIds, friendCode, isWin, defeatEnemySlots);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data returns the private BasicData field, so this cast only gives the typed view.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int daily_id;
            [SerializeField] private int stage_id;
            [SerializeField] private int fleet_id;
            [SerializeField] private int formation_id;
            [SerializeField] private int[] ration_ids;
            [SerializeField] private string friend_code;
            /// <summary>
            /// The win flag is sent as an int under "is_win", not as a bool.
            /// </summary>
            [SerializeField] private int is_win;
            [SerializeField] private int[] defeat_enemy_slots;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int dailyId, int stageId, int fleetId, int formationId, int[] rationIds, string friendCode, int isWin, int[] defeatEnemySlots)
            {
                this.daily_id = dailyId;
                this.stage_id = stageId;
                this.fleet_id = fleetId;
                this.formation_id = formationId;
                // Both arrays are stored by reference, so changes the caller makes to them before
                // the request is serialized are sent too.
                this.ration_ids = rationIds;
                this.friend_code = friendCode;
                this.is_win = isWin;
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
                    /// The rewards for this battle, nested under "result" and kept apart from
                    /// update_item_list.
                    /// </summary>
                    [SerializeField] private Common.ItemData[] reward_list;
                    public Common.ItemData[] RewardList { get{return this.reward_list;} }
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
