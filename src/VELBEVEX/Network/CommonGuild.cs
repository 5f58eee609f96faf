/*
 * Defines two serializable shapes shared by guild-related responses. GuildData is a guild's
 * profile: its icon parts, grade, rank, member count and auto-approval flag. GuildMemberData holds
 * one member's position, support points and rolled flag. Both are plain field holders filled by
 * JsonUtility, so their field names must match the JSON keys, and nothing here checks value
 * ranges.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///共通ギルド通信モデル
    ///<summary>
    public class CommonGuild
    {
        ///<summary>
        ///ギルドデータ
        ///<summary>
        [Serializable]
        public class GuildData
        {
            [Serializable]
            public class IconData
            {
                [SerializeField] private int frame_id;
                [SerializeField] private int symbol_id;
                public int FrameId { get{return this.frame_id;} }
                public int SymbolId { get{return this.symbol_id;} }
            }

            /// <summary>
            /// The guild id is read as a long, while grade, rank and member_count are ints; the
            /// JSON values must fit these widths.
            /// </summary>
            [SerializeField] private long id;
            [SerializeField] private string name;
            [SerializeField] private IconData icon;
            [SerializeField] private int grade;
            [SerializeField] private int rank;
            [SerializeField] private int member_count;
            [SerializeField] private bool is_auto_approval;
            public long Id { get{return this.id;} }
            public string Name { get{return this.name;} }
            public IconData Icon { get{return this.icon;} }
            public int Grade { get{return this.grade;} }
            public int Rank { get{return this.rank;} }
            public int MemberCount { get{return this.member_count;} }
            public bool IsAutoApproval { get{return this.is_auto_approval;} }
        }
        ///<summary>
        ///ギルドメンバーデータ
        ///<summary>
        [Serializable]
        public class GuildMemberData
        {
            [SerializeField] private int position;
            [SerializeField] private int support_point;
            [SerializeField] private bool is_rolled;
            public int Position { get{return this.position;} }
            public int SupportPoint { get{return this.support_point;} }
            public bool IsRolled { get{return this.is_rolled;} }
        }
    }
}
