/*
 * Sends the guild API call for one guild id and parses a reply holding that guild and the maximum
 * sub-master count. The nested GuildData extends the shared guild record with a member list and
 * roll item entries, each pairing a roll count with items. SetResponseBody parses the JSON, stores
 * the body as ResponseBase and exposes the typed data as ResponseData, which stays null before
 * that call.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ギルド情報取得
    ///<summary>
    public class Guild : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends guild_id 0.
        /// </summary>
        public Guild()
            : this(0)
        {
        }

        public Guild(long guildId)
        {
            this.ApiName = "guild";
            this.Request = new RequestBody(guildId);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            /// <summary>
            /// Declared long, so ids beyond the int range pass through intact.
            /// </summary>
            [SerializeField] private long guild_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long guildId)
            {
                this.guild_id = guildId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class GuildData : CommonGuild.GuildData
                {
                    [Serializable]
                    public class RollItemData
                    {
                        [SerializeField] private int roll_count;
                        [SerializeField] private Common.ItemData[] item_list;
                        public int RollCount { get{return this.roll_count;} }
                        public Common.ItemData[] ItemList { get{return this.item_list;} }
                    }

                    [SerializeField] private CommonGuild.GuildMemberData[] guild_member_list;
                    [SerializeField] private RollItemData[] roll_item_list;
                    public CommonGuild.GuildMemberData[] GuildMemberList { get{return this.guild_member_list;} }
                    public RollItemData[] RollItemList { get{return this.roll_item_list;} }
                }

                [SerializeField] private GuildData guild;
                [SerializeField] private int max_submaster_count;
                public GuildData Guild { get{return this.guild;} }
                public int MaxSubmasterCount { get{return this.max_submaster_count;} }
            }
        }
    }
}
