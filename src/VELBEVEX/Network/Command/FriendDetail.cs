/*
 * Asks "friend_detail" for one friend, identified by a code string, and parses the reply into a
 * single FriendData. That nested FriendData extends Common.FriendData with a description, a guild
 * name, a ship list, a fleet capability number and a formation id. As in the other commands, the
 * constructor sets ApiName and Request, and SetResponseBody fills ResponseBase and ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///フレンド詳細取得
    ///<summary>
    public class FriendDetail : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with string.Empty, so a default instance sends an empty code.
        /// </summary>
        public FriendDetail()
            : this(string.Empty)
        {
        }

        public FriendDetail(string code)
        {
            this.ApiName = "friend_detail";
            this.Request = new RequestBody(code);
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
            /// code is the only parameter and is stored exactly as the caller passed it, with no
            /// trimming or checking.
            /// </summary>
            [SerializeField] private string code;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string code)
            {
                this.code = code;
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
                /// <summary>
                /// This type shares its name with the FriendData nested in Friend's reply, but the
                /// two are separate types that both derive from Common.FriendData.
                /// </summary>
                [Serializable]
                public class FriendData : Common.FriendData
                {
                    [SerializeField] private string description;
                    [SerializeField] private string guild_name;
                    /// <summary>
                    /// ship_list uses Common.ShipData, the same type FriendShipDetail returns for a
                    /// single ship.
                    /// </summary>
                    [SerializeField] private Common.ShipData[] ship_list;
                    [SerializeField] private int fleet_capability;
                    [SerializeField] private int formation_id;
                    public string Description { get{return this.description;} }
                    public string GuildName { get{return this.guild_name;} }
                    public Common.ShipData[] ShipList { get{return this.ship_list;} }
                    public int FleetCapability { get{return this.fleet_capability;} }
                    public int FormationId { get{return this.formation_id;} }
                }

                /// <summary>
                /// The reply holds one friend object, not an array.
                /// </summary>
                [SerializeField] private FriendData friend;
                public FriendData Friend { get{return this.friend;} }
            }
        }
    }
}
