/*
 * Holds serializable data shapes shared by gacha-related responses; it is not a command itself.
 * GachaData describes one gacha with its pickup ships, purchase packages and banner, and
 * PackageData describes one purchasable package within it. JsonUtility fills these by field name,
 * so each snake_case field must match its JSON key exactly. Every nested type needs [Serializable]
 * or it is not filled at all. Numeric codes such as type, cost_type and limit_type are passed
 * through untouched; nothing here interprets them.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///共通ガチャ通信モデル
    ///<summary>
    public class CommonGacha
    {
        ///<summary>
        ///ガチャデータ
        ///<summary>
        [Serializable]
        public class GachaData
        {
            [Serializable]
            public class PickupShipData : Common.ShipMasterData
            {
                [Serializable]
                public class MaxRarityParamData
                {
                    [SerializeField] private int max_capability;
                    [SerializeField] private int flagship_skill_id;
                    /// <summary>
                    /// Reuses the SkillData type nested in Common.ShipMasterData, so these skill
                    /// entries have the same shape as those in ordinary ship data.
                    /// </summary>
                    [SerializeField] private Common.ShipMasterData.SkillData[] skill_list;
                    public int MaxCapability { get{return this.max_capability;} }
                    public int FlagshipSkillId { get{return this.flagship_skill_id;} }
                    public Common.ShipMasterData.SkillData[] SkillList { get{return this.skill_list;} }
                }

                [SerializeField] private MaxRarityParamData max_rarity_param;
                public MaxRarityParamData MaxRarityParam { get{return this.max_rarity_param;} }
            }

            [SerializeField] private int id;
            [SerializeField] private string name;
            [SerializeField] private int type;
            [SerializeField] private long end_time;
            [SerializeField] private PickupShipData[] pickup_ship_list;
            /// <summary>
            /// Each entry is a PackageData from this same container. The array's order is not
            /// enforced here, but each package carries its own priority field.
            /// </summary>
            [SerializeField] private PackageData[] package_list;
            [SerializeField] private Common.BannerData banner;
            public int Id { get{return this.id;} }
            public string Name { get{return this.name;} }
            public int Type { get{return this.type;} }
            public long EndTime { get{return this.end_time;} }
            public PickupShipData[] PickupShipList { get{return this.pickup_ship_list;} }
            public PackageData[] PackageList { get{return this.package_list;} }
            public Common.BannerData Banner { get{return this.banner;} }
        }
        ///<summary>
        ///ガチャパッケージデータ
        ///<summary>
        [Serializable]
        public class PackageData
        {
            [SerializeField] private int id;
            [SerializeField] private string name;
            [SerializeField] private int get_ship_quantity;
            [SerializeField] private int cost_type;
            [SerializeField] private int cost_quantity;
            [SerializeField] private int cost_ticket_id;
            [SerializeField] private int limit_type;
            [SerializeField] private int limit_count;
            [SerializeField] private int priority;
            [SerializeField] private int badge_id;
            public int Id { get{return this.id;} }
            public string Name { get{return this.name;} }
            public int GetShipQuantity { get{return this.get_ship_quantity;} }
            public int CostType { get{return this.cost_type;} }
            public int CostQuantity { get{return this.cost_quantity;} }
            public int CostTicketId { get{return this.cost_ticket_id;} }
            public int LimitType { get{return this.limit_type;} }
            public int LimitCount { get{return this.limit_count;} }
            public int Priority { get{return this.priority;} }
            public int BadgeId { get{return this.badge_id;} }
        }
    }
}
