/*
 * Read-only data classes for a ship skill and for what levelling it up takes: the current skill,
 * the skill that results, a worker count and the materials needed, each with a quantity. Unity's
 * serializer fills the private snake_case fields by their names. Each property only returns its
 * field and has no setter, so other code can read these values but never change them.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///共通艦船通信モデル
    ///<summary>
    public class CommonShip
    {
        [Serializable]
        public class SkillInfoData
        {
            [Serializable]
            public class LevelupInfoData
            {
                /// <summary>
                /// Adds a required quantity to whatever it inherits from Common.ItemData, so each
                /// entry in need_material_list is an item paired with how many of it the level-up
                /// needs.
                /// </summary>
                [Serializable]
                public class NeedMaterialData : Common.ItemData
                {
                    [SerializeField] private int need_quantity;
                    public int NeedQuantity { get{return this.need_quantity;} }
                }

                [SerializeField] private Common.ShipSkillData after_skill;
                [SerializeField] private int need_worker;
                [SerializeField] private NeedMaterialData[] need_material_list;
                public Common.ShipSkillData AfterSkill { get{return this.after_skill;} }
                public int NeedWorker { get{return this.need_worker;} }
                public NeedMaterialData[] NeedMaterialList { get{return this.need_material_list;} }
            }

            [SerializeField] private Common.ShipSkillData skill;
            [SerializeField] private LevelupInfoData levelup_info;
            public Common.ShipSkillData Skill { get{return this.skill;} }
            public LevelupInfoData LevelupInfo { get{return this.levelup_info;} }
        }
    }
}
