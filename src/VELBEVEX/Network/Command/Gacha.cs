/*
 * Fetches "gacha" with no parameters and parses the player's currency state and the list of gacha
 * entries. The PlayerData here is the widest of the gacha replies, with two ingot counts, friend
 * points and a ticket list. Each play command returns a narrower PlayerData. The constructor sets
 * ApiName and Request, and SetResponseBody fills ResponseBase and ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ガチャ一覧取得
    ///<summary>
    public class Gacha : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// No overload takes arguments, because the request body carries only api.
        /// </summary>
        public Gacha()
        {
            this.ApiName = "gacha";
            this.Request = new RequestBody();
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

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody()
            {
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
                /// This type is separate from the PlayerData classes nested in the play commands
                /// despite the shared name, so the types cannot be swapped for one another.
                /// </summary>
                [Serializable]
                public class PlayerData
                {
                    /// <summary>
                    /// charge_ingot and free_ingot are two separate ints with no combined total in
                    /// the reply, so a caller that needs a sum must add them.
                    /// </summary>
                    [SerializeField] private int charge_ingot;
                    [SerializeField] private int free_ingot;
                    [SerializeField] private int friend_point;
                    [SerializeField] private Common.ItemData[] gacha_ticket_list;
                    public int ChargeIngot { get{return this.charge_ingot;} }
                    public int FreeIngot { get{return this.free_ingot;} }
                    public int FriendPoint { get{return this.friend_point;} }
                    public Common.ItemData[] GachaTicketList { get{return this.gacha_ticket_list;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// Entries use CommonGacha.GachaData rather than a Common type, and the getter
                /// returns the parsed array itself.
                /// </summary>
                [SerializeField] private CommonGacha.GachaData[] gacha_list;
                public PlayerData Player { get{return this.player;} }
                public CommonGacha.GachaData[] GachaList { get{return this.gacha_list;} }
            }
        }
    }
}
