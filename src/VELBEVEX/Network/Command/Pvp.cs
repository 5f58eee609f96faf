/*
 * Fetches the state shown for the pvp API and exposes it as typed data; the request carries only
 * the inherited api block. SetResponseBody parses the reply with JsonUtility, keeps the full body
 * in ResponseBase and keeps the typed payload in ResponseData. The payload splits into PlayerData
 * and PvpData. PlayerData holds ingots, stamina entries and a ticket item. PvpData holds start and
 * end times, current and next rank, ranking points, the opponent list and the rank table. Private
 * field names double as JSON keys, so renaming one silently leaves it at its default.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///演習情報取得
    ///<summary>
    public class Pvp : CommandBase
    {
        /// <summary>
        /// Null until SetResponseBody runs. After that it is the same object as ResponseBase.Data.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }

        public Pvp()
        {
            this.ApiName = "pvp";
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast never throws, since Data returns the BasicData field itself.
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
            /// The setter's as-cast stores null for any other ResponseDataBase subtype.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    /// <summary>
                    /// This is an array, unlike the single StaminaData in PvpSallyInfo's
                    /// PlayerData, so the reply must send a list under the stamina key.
                    /// </summary>
                    [SerializeField] private Common.StaminaData[] stamina;
                    /// <summary>
                    /// Typed as Common.ItemData, so only the fields that class declares are read
                    /// from the ticket object.
                    /// </summary>
                    [SerializeField] private Common.ItemData ticket;
                    public int Ingot { get{return this.ingot;} }
                    public Common.StaminaData[] Stamina { get{return this.stamina;} }
                    public Common.ItemData Ticket { get{return this.ticket;} }
                }

                [Serializable]
                public class PvpData
                {
                    [Serializable]
                    public class EnemyData
                    {
                        [SerializeField] private int enemy_id;
                        [SerializeField] private string name;
                        [SerializeField] private int icon_id;
                        [SerializeField] private int get_ranking_point;
                        [SerializeField] private int grade;
                        [SerializeField] private int capability;
                        [SerializeField] private int ranking;
                        public int EnemyId { get{return this.enemy_id;} }
                        public string Name { get{return this.name;} }
                        public int IconId { get{return this.icon_id;} }
                        public int GetRankingPoint { get{return this.get_ranking_point;} }
                        public int Grade { get{return this.grade;} }
                        public int Capability { get{return this.capability;} }
                        public int Ranking { get{return this.ranking;} }
                    }

                    [Serializable]
                    public class RankData
                    {
                        [SerializeField] private int id;
                        [SerializeField] private string name;
                        public int Id { get{return this.id;} }
                        public string Name { get{return this.name;} }
                    }

                    [SerializeField] private int id;
                    [SerializeField] private Common.BannerData banner;
                    [SerializeField] private int weather_type;
                    [SerializeField] private int time_type;
                    [SerializeField] private long start_time;
                    [SerializeField] private long end_time;
                    /// <summary>
                    /// Current and next rank arrive as id and name pairs, so the names can be shown
                    /// without looking them up in rank_list.
                    /// </summary>
                    [SerializeField] private int rank_id;
                    [SerializeField] private string rank_name;
                    [SerializeField] private int next_rank_id;
                    [SerializeField] private string next_rank_name;
                    [SerializeField] private int ranking;
                    [SerializeField] private int ranking_point;
                    /// <summary>
                    /// Read exactly as sent; nothing here derives it from ranking_point or checks
                    /// that it is larger.
                    /// </summary>
                    [SerializeField] private int next_ranking_point;
                    [SerializeField] private int consecutive_win_count;
                    [SerializeField] private EnemyData[] enemy_list;
                    [SerializeField] private RankData[] rank_list;
                    /// <summary>
                    /// A long, like start_time and end_time, so values beyond the int range are
                    /// kept intact.
                    /// </summary>
                    [SerializeField] private long list_update_time;
                    [SerializeField] private int list_update_ingot;
                    public int Id { get{return this.id;} }
                    public Common.BannerData Banner { get{return this.banner;} }
                    public int WeatherType { get{return this.weather_type;} }
                    public int TimeType { get{return this.time_type;} }
                    public long StartTime { get{return this.start_time;} }
                    public long EndTime { get{return this.end_time;} }
                    public int RankId { get{return this.rank_id;} }
                    public string RankName { get{return this.rank_name;} }
                    public int NextRankId { get{return this.next_rank_id;} }
                    public string NextRankName { get{return this.next_rank_name;} }
                    public int Ranking { get{return this.ranking;} }
                    public int RankingPoint { get{return this.ranking_point;} }
                    public int NextRankingPoint { get{return this.next_ranking_point;} }
                    public int ConsecutiveWinCount { get{return this.consecutive_win_count;} }
                    public EnemyData[] EnemyList { get{return this.enemy_list;} }
                    public RankData[] RankList { get{return this.rank_list;} }
                    public long ListUpdateTime { get{return this.list_update_time;} }
                    public int ListUpdateIngot { get{return this.list_update_ingot;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// The property name Pvp matches the enclosing command class. Inside BasicData the
                /// simple name Pvp binds to this property, so the outer class would need qualifying
                /// there.
                /// </summary>
                [SerializeField] private PvpData pvp;
                public PlayerData Player { get{return this.player;} }
                public PvpData Pvp { get{return this.pvp;} }
            }
        }
    }
}
