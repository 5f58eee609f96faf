using System;
using UnityEngine;

namespace VELBEVEX.Network.CommonHome
{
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

        [SerializeField] private long start_time;
        [SerializeField] private long end_time;
        [SerializeField] private Common.BannerData banner;
        [SerializeField] private Common.ItemData[] bonus_list;
        [SerializeField] private GetInfoData get_info;
        [SerializeField] private TotalLoginBonusData total_login_bonus;
        public long StartTime { get{return this.start_time;} }
        public long EndTime { get{return this.end_time;} }
        public Common.BannerData Banner { get{return this.banner;} }
        public Common.ItemData[] BonusList { get{return this.bonus_list;} }
        public GetInfoData GetInfo { get{return this.get_info;} }
        public TotalLoginBonusData TotalLoginBonus { get{return this.total_login_bonus;} }
    }
}
