using System;
using UnityEngine;

namespace VELBEVEX.Network.CommonHome
{
    ///<summary>
    ///VIPログインボーナスデータ
    ///<summary>
    [Serializable]
    public class VipLoginBonusData
    {
        [SerializeField] private int rank;
        [SerializeField] private int icon_id;
        [SerializeField] private Common.ItemData[] bonus_list;
        public int Rank { get{return this.rank;} }
        public int IconId { get{return this.icon_id;} }
        public Common.ItemData[] BonusList { get{return this.bonus_list;} }
    }
}
