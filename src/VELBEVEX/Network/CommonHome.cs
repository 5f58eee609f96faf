/*
 * Gathers serializable shapes shared by home responses: news entries and several kinds of login
 * bonus. The normal and event bonuses each embed a TotalLoginBonusData through total_login_bonus,
 * so one reply can carry that bonus together with the cumulative one. Each bonus type nests its
 * own GetInfoData and item classes. The item classes have identical fields but are distinct types,
 * so a value of one cannot be assigned to a variable of another. JsonUtility fills all of them by
 * field name and leaves absent keys at their defaults.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///共通ホーム通信モデル
    ///<summary>
    public class CommonHome
    {
        ///<summary>
        ///お知らせデータ
        ///<summary>
        [Serializable]
        public class NewsData
        {
            [SerializeField] private int id;
            [SerializeField] private int type;
            [SerializeField] private string title;
            /// <summary>
            /// time is a long whose unit and epoch this class does not fix; it is kept exactly as
            /// received.
            /// </summary>
            [SerializeField] private long time;
            [SerializeField] private bool is_pickup;
            [SerializeField] private Common.BannerData banner;
            public int Id { get{return this.id;} }
            public int Type { get{return this.type;} }
            public string Title { get{return this.title;} }
            public long Time { get{return this.time;} }
            public bool IsPickup { get{return this.is_pickup;} }
            public Common.BannerData Banner { get{return this.banner;} }
        }

        ///<summary>
        ///累計ログインボーナスデータ
        ///<summary>
        [Serializable]
        public class TotalLoginBonusData
        {
            [Serializable]
            public class NextBonusItemData : Common.ItemData
            {
                [SerializeField] private Common.ShipMasterData ship_info;
                [SerializeField] private Common.CrewMasterData crew_info;
                [SerializeField] private Common.PartsMasterData parts_info;
                public Common.ShipMasterData ShipInfo { get{return this.ship_info;} }
                public Common.CrewMasterData CrewInfo { get{return this.crew_info;} }
                public Common.PartsMasterData PartsInfo { get{return this.parts_info;} }
            }

            [Serializable]
            public class GetInfoData
            {
                /// <summary>
                /// This is a second next_bonus_days and next_bonus_item pair, inside get_info,
                /// alongside the top-level pair in TotalLoginBonusData. The two pairs are separate
                /// fields, and nothing keeps them equal.
                /// </summary>
                [SerializeField] private int next_bonus_days;
                [SerializeField] private NextBonusItemData next_bonus_item;
                public int NextBonusDays { get{return this.next_bonus_days;} }
                public NextBonusItemData NextBonusItem { get{return this.next_bonus_item;} }
            }

            /// <summary>
            /// The cumulative bonus's top-level fields: the running day count, the day count for
            /// the next reward and that reward, plus get_info for the nested pair.
            /// </summary>
            [SerializeField] private int total_login_days;
            [SerializeField] private int next_bonus_days;
            [SerializeField] private NextBonusItemData next_bonus_item;
            [SerializeField] private GetInfoData get_info;
            public int TotalLoginDays { get{return this.total_login_days;} }
            public int NextBonusDays { get{return this.next_bonus_days;} }
            public NextBonusItemData NextBonusItem { get{return this.next_bonus_item;} }
            public GetInfoData GetInfo { get{return this.get_info;} }
        }

        ///<summary>
        ///通常ログインボーナスデータ
        ///<summary>
        [Serializable]
        public class NormalLoginBonusData
        {
            [Serializable]
            public class GetInfoData
            {
                [Serializable]
                public class BonusItemData : Common.ItemData
                {
                    [SerializeField] private Common.ShipMasterData ship_info;
                    [SerializeField] private Common.CrewMasterData crew_info;
                    [SerializeField] private Common.PartsMasterData parts_info;
                    public Common.ShipMasterData ShipInfo { get{return this.ship_info;} }
                    public Common.CrewMasterData CrewInfo { get{return this.crew_info;} }
                    public Common.PartsMasterData PartsInfo { get{return this.parts_info;} }
                }

                [Serializable]
                public class NextBonusItemData : Common.ItemData
                {
                    [SerializeField] private Common.ShipMasterData ship_info;
                    [SerializeField] private Common.CrewMasterData crew_info;
                    [SerializeField] private Common.PartsMasterData parts_info;
                    public Common.ShipMasterData ShipInfo { get{return this.ship_info;} }
                    public Common.CrewMasterData CrewInfo { get{return this.crew_info;} }
                    public Common.PartsMasterData PartsInfo { get{return this.parts_info;} }
                }

                [SerializeField] private int bonus_id;
                [SerializeField] private BonusItemData bonus_item;
                [SerializeField] private NextBonusItemData next_bonus_item;
                /// <summary>
                /// Only the normal bonus's get_info carries next_bonus_list; the event version
                /// below has no such array.
                /// </summary>
                [SerializeField] private Common.ItemData[] next_bonus_list;
                public int BonusId { get{return this.bonus_id;} }
                public BonusItemData BonusItem { get{return this.bonus_item;} }
                public NextBonusItemData NextBonusItem { get{return this.next_bonus_item;} }
                public Common.ItemData[] NextBonusList { get{return this.next_bonus_list;} }
            }

            /// <summary>
            /// month is a bare int; nothing here checks its range.
            /// </summary>
            [SerializeField] private int month;
            /// <summary>
            /// bonus_list holds plain Common.ItemData entries, without the ship, crew or parts
            /// records that the get_info item types add.
            /// </summary>
            [SerializeField] private Common.ItemData[] bonus_list;
            [SerializeField] private GetInfoData get_info;
            /// <summary>
            /// The cumulative bonus is nested inside the normal bonus rather than sent as a sibling
            /// field in the reply.
            /// </summary>
            [SerializeField] private TotalLoginBonusData total_login_bonus;
            public int Month { get{return this.month;} }
            public Common.ItemData[] BonusList { get{return this.bonus_list;} }
            public GetInfoData GetInfo { get{return this.get_info;} }
            public TotalLoginBonusData TotalLoginBonus { get{return this.total_login_bonus;} }
        }

        ///<summary>
        ///イベントログインボーナスデータ
        ///<summary>
        [Serializable]
        public class EventLoginBonusData
        {
            [Serializable]
            public class GetInfoData
            {
                [Serializable]
                public class BonusItemData : Common.ItemData
                {
                    [SerializeField] private Common.ShipMasterData ship_info;
                    [SerializeField] private Common.CrewMasterData crew_info;
                    [SerializeField] private Common.PartsMasterData parts_info;
                    public Common.ShipMasterData ShipInfo { get{return this.ship_info;} }
                    public Common.CrewMasterData CrewInfo { get{return this.crew_info;} }
                    public Common.PartsMasterData PartsInfo { get{return this.parts_info;} }
                }

                [Serializable]
                public class NextBonusItemData : Common.ItemData
                {
                    [SerializeField] private Common.ShipMasterData ship_info;
                    [SerializeField] private Common.CrewMasterData crew_info;
                    [SerializeField] private Common.PartsMasterData parts_info;
                    public Common.ShipMasterData ShipInfo { get{return this.ship_info;} }
                    public Common.CrewMasterData CrewInfo { get{return this.crew_info;} }
                    public Common.PartsMasterData PartsInfo { get{return this.parts_info;} }
                }

                [SerializeField] private int bonus_id;
                [SerializeField] private BonusItemData bonus_item;
                [SerializeField] private NextBonusItemData next_bonus_item;
                public int BonusId { get{return this.bonus_id;} }
                public BonusItemData BonusItem { get{return this.bonus_item;} }
                public NextBonusItemData NextBonusItem { get{return this.next_bonus_item;} }
            }

            /// <summary>
            /// start_time and end_time are longs kept as sent; this class never compares them or
            /// checks that start comes before end.
            /// </summary>
            [SerializeField] private long start_time;
            [SerializeField] private long end_time;
            [SerializeField] private Common.BannerData banner;
            [SerializeField] private Common.ItemData[] bonus_list;
            [SerializeField] private GetInfoData get_info;
            /// <summary>
            /// Embeds the same TotalLoginBonusData type the normal bonus uses, so both bonus kinds
            /// expose cumulative data in one shape.
            /// </summary>
            [SerializeField] private TotalLoginBonusData total_login_bonus;
            public long StartTime { get{return this.start_time;} }
            public long EndTime { get{return this.end_time;} }
            public Common.BannerData Banner { get{return this.banner;} }
            public Common.ItemData[] BonusList { get{return this.bonus_list;} }
            public GetInfoData GetInfo { get{return this.get_info;} }
            public TotalLoginBonusData TotalLoginBonus { get{return this.total_login_bonus;} }
        }

        ///<summary>
        ///VIPログインボーナスデータ
        ///<summary>
        [Serializable]
        public class VipLoginBonusData
        {
            /// <summary>
            /// Unlike the other bonus types, the VIP bonus has no get_info block: only a rank, an
            /// icon id and a flat list of items.
            /// </summary>
            [SerializeField] private int rank;
            [SerializeField] private int icon_id;
            [SerializeField] private Common.ItemData[] bonus_list;
            public int Rank { get{return this.rank;} }
            public int IconId { get{return this.icon_id;} }
            public Common.ItemData[] BonusList { get{return this.bonus_list;} }
        }
    }
}
