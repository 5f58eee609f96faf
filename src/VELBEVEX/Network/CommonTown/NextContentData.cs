using System;
using UnityEngine;

namespace VELBEVEX.Network.CommonTown
{
    ///<summary>
    ///次回解放予定コンテンツデータ
    ///<summary>
    [Serializable]
    public class NextContentData
    {
        [SerializeField] private int id;
        [SerializeField] private int type;
        [SerializeField] private int next_level;
        [SerializeField] private int content_id;
        [SerializeField] private string content_name;
        public int Id { get{return this.id;} }
        public int Type { get{return this.type;} }
        public int NextLevel { get{return this.next_level;} }
        public int ContentId { get{return this.content_id;} }
        public string ContentName { get{return this.content_name;} }
    }
}
