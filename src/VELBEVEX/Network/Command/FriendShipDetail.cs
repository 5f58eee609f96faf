/*
 * Sends "friend_ship_detail" with a friend code and a ship id. It parses the reply into one ship
 * plus its crew and parts arrays, all using shared Common types. As in the other commands, the
 * constructor sets ApiName and Request, and SetResponseBody fills ResponseBase and ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///フレンド艦船詳細取得
    ///<summary>
    public class FriendShipDetail : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with an empty code and ship id 0; the int literal 0 widens to long.
        /// </summary>
        public FriendShipDetail()
            : this(string.Empty, 0)
        {
        }

        public FriendShipDetail(string code, long shipId)
        {
            this.ApiName = "friend_ship_detail";
            this.Request = new RequestBody(code, shipId);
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
            [SerializeField] private string code;
            /// <summary>
            /// A long, like ship_id in fleet_update and the ship_ids arrays of that command's
            /// reply.
            /// </summary>
            [SerializeField] private long ship_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(string code, long shipId)
            {
                this.code = code;
                this.ship_id = shipId;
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
                /// ship is a single Common.ShipData, while crew_list and parts_list are arrays that
                /// the getters return by reference.
                /// </summary>
                [SerializeField] private Common.ShipData ship;
                [SerializeField] private Common.CrewData[] crew_list;
                [SerializeField] private Common.PartsData[] parts_list;
                public Common.ShipData Ship { get{return this.ship;} }
                public Common.CrewData[] CrewList { get{return this.crew_list;} }
                public Common.PartsData[] PartsList { get{return this.parts_list;} }
            }
        }
    }
}
