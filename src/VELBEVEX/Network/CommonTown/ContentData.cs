using System;
using UnityEngine;

namespace VELBEVEX.Network.CommonTown
{
    ///<summary>
    ///解放コンテンツデータ
    ///<summary>
    [Serializable]
    public class ContentData
    {
        [SerializeField] private int id;
        [SerializeField] private int type;
        [SerializeField] private int current_point;
        [SerializeField] private int after_point;
        [SerializeField] private string name;
        [SerializeField] private bool is_vip_bonus;
        public int Id { get{return this.id;} }
        public int Type { get{return this.type;} }
        public int CurrentPoint { get{return this.current_point;} }
        public int AfterPoint { get{return this.after_point;} }
        public string Name { get{return this.name;} }
        public bool IsVipBonus { get{return this.is_vip_bonus;} }
    }
}
