using System;
using UnityEngine;

namespace VELBEVEX.Network.CommonTown
{
    ///<summary>
    ///再建データ
    ///<summary>
    [Serializable]
    public class RebuildData
    {
        [SerializeField] private int complete_seconds;
        [SerializeField] private long complete_time;
        [SerializeField] private int shortcut_ingot;
        [SerializeField] private Common.ItemData shortcut_ticket;
        [SerializeField] private Common.ItemData[] primary_material_list;
        [SerializeField] private ContentData[] release_content_list;
        public int CompleteSeconds { get{return this.complete_seconds;} }
        public long CompleteTime { get{return this.complete_time;} }
        public int ShortcutIngot { get{return this.shortcut_ingot;} }
        public Common.ItemData ShortcutTicket { get{return this.shortcut_ticket;} }
        public Common.ItemData[] PrimaryMaterialList { get{return this.primary_material_list;} }
        public ContentData[] ReleaseContentList { get{return this.release_content_list;} }
    }
}
