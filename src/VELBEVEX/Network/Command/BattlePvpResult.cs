/*
 * Sends the end-of-battle report for a pvp battle and parses what the server awards for it. The
 * request repeats BattlePvpPlay's enemy, fleet, formation and ration values, leaves out
 * isLoadMaster, and adds a win flag and the defeated enemy slots. The reply holds ranking points,
 * a win count, bonus reward entries and manual data. Unlike BattlePvpPlay, it keeps no typed
 * Response property: the parsed body is reached through ResponseBase and its payload through
 * ResponseData, both set only by SetResponseBody.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///演習戦闘結果
    ///<summary>
    public class BattlePvpResult : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody has parsed a reply.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Defaults every id and isWin to zero, and both arrays to empty arrays rather than null.
        /// </summary>
        public BattlePvpResult()
            : this(0, 0, 0, new int[0], 0, new int[0])
        {
        }

        /// <summary>
        /// The rationIds and defeatEnemySlots arrays are stored by reference. Changing the caller's
        /// array after construction changes what the request holds.
        /// </summary>
        public BattlePvpResult(int enemyId, int fleetId, int formationId, int[] rationIds, int isWin, int[] defeatEnemySlots)
        {
            this.ApiName = "battle_pvp_result";
            this.Request = new RequestBody(enemyId, fleetId, formationId, rationIds, isWin, defeatEnemySlots);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Only ResponseBase and ResponseData are assigned. There is no separate Response
            // property to keep in step with them.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int enemy_id;
            [SerializeField] private int fleet_id;
            [SerializeField] private int formation_id;
            [SerializeField] private int[] ration_ids;
            /// <summary>
            /// Carried as an int, not a bool. The default constructor sends 0.
            /// </summary>
            [SerializeField] private int is_win;
            [SerializeField] private int[] defeat_enemy_slots;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int enemyId, int fleetId, int formationId, int[] rationIds, int isWin, int[] defeatEnemySlots)
            {
                this.enemy_id = enemyId;
                this.fleet_id = fleetId;
                this.formation_id = formationId;
                this.ration_ids = rationIds;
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
                    [Serializable]
                    public class BonusRewardData
                    {
                        /// <summary>
                        /// A ranking point figure for this bonus entry alone, apart from the
                        /// battle-wide get_ranking_point and bonus_ranking_point.
                        /// </summary>
                        [SerializeField] private int ranking_point;
                        [SerializeField] private Common.ItemData[] reward_list;
                        public int RankingPoint { get{return this.ranking_point;} }
                        public Common.ItemData[] RewardList { get{return this.reward_list;} }
                    }

                    /// <summary>
                    /// The field name is the JSON key. The property GetRankingPoint reads like a
                    /// method name but is a plain getter.
                    /// </summary>
                    [SerializeField] private int get_ranking_point;
                    [SerializeField] private int bonus_ranking_point;
                    [SerializeField] private int consecutive_win_count;
                    /// <summary>
                    /// Each entry pairs its own ranking point value with its own item list, so the
                    /// rewards are grouped per entry rather than flattened.
                    /// </summary>
                    [SerializeField] private BonusRewardData[] bonus_reward_list;
                    public int GetRankingPoint { get{return this.get_ranking_point;} }
                    public int BonusRankingPoint { get{return this.bonus_ranking_point;} }
                    public int ConsecutiveWinCount { get{return this.consecutive_win_count;} }
                    public BonusRewardData[] BonusRewardList { get{return this.bonus_reward_list;} }
                }

                [SerializeField] private ResultData result;
                /// <summary>
                /// Manual data arrives beside result, not inside it, so it is read from BasicData
                /// directly.
                /// </summary>
                [SerializeField] private Common.ManualData manual;
                public ResultData Result { get{return this.result;} }
                public Common.ManualData Manual { get{return this.manual;} }
            }
        }
    }
}
