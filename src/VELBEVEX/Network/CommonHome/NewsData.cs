using System;
using UnityEngine;

namespace VELBEVEX.Network.CommonHome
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
}
