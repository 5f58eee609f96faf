using System;
using UnityEngine;

namespace VELBEVEX.Network.CommonHome
{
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
            [SerializeField] private int next_bonus_days;
            [SerializeField] private NextBonusItemData next_bonus_item;
            public int NextBonusDays { get{return this.next_bonus_days;} }
            public NextBonusItemData NextBonusItem { get{return this.next_bonus_item;} }
        }

        [SerializeField] private int total_login_days;
        [SerializeField] private int next_bonus_days;
        [SerializeField] private NextBonusItemData next_bonus_item;
        [SerializeField] private GetInfoData get_info;
        public int TotalLoginDays { get{return this.total_login_days;} }
        public int NextBonusDays { get{return this.next_bonus_days;} }
        public NextBonusItemData NextBonusItem { get{return this.next_bonus_item;} }
        public GetInfoData GetInfo { get{return this.get_info;} }
    }
}
