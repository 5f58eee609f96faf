/*
 * Read-only data for rebuilding a town. RebuildData carries two time figures, the shortcut costs
 * (an ingot amount and a ticket item), the primary materials and a list of ContentData for the
 * contents the rebuild releases. NextContentData describes a content due at a later level. The
 * serializer writes every private field by name, and the properties hand the values on unchanged,
 * with no setters.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///共通タウン通信モデル
    ///<summary>
    public class CommonTown
    {
        ///<summary>
        ///解放コンテンツデータ
        ///<summary>
        [Serializable]
        public class ContentData
        {
            /// <summary>
            /// Each field is matched by its snake_case name when Unity deserializes. The PascalCase
            /// property beside it is the only accessor and offers no setter.
            /// </summary>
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

        ///<summary>
        ///次回解放予定コンテンツデータ
        ///<summary>
        [Serializable]
        public class NextContentData
        {
            [SerializeField] private int id;
            [SerializeField] private int type;
            [SerializeField] private int next_level;
            /// <summary>
            /// content_id is kept apart from id. Nothing in this class ties it to a ContentData.Id.
            /// </summary>
            [SerializeField] private int content_id;
            [SerializeField] private string content_name;
            public int Id { get{return this.id;} }
            public int Type { get{return this.type;} }
            public int NextLevel { get{return this.next_level;} }
            public int ContentId { get{return this.content_id;} }
            public string ContentName { get{return this.content_name;} }
        }

        ///<summary>
        ///再建データ
        ///<summary>
        [Serializable]
        public class RebuildData
        {
            /// <summary>
            /// complete_seconds is an int and complete_time is a long. Both are returned exactly as
            /// received, and neither is converted into the other here.
            /// </summary>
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
}
