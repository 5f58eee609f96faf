/*
 * Sends ship_skill_learn_retry with the ship id, slot id, skill-book id and a cost type. The reply
 * carries the player's updated ingot and retry-ticket counts and the ship's updated skill info.
 * These two counts match the two retry prices reported by ShipSkillLearnPlay's result.
 * ResponseData is filled only by SetResponseBody.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船スキル習得リトライ
    ///<summary>
    public class ShipSkillLearnRetry : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Defaults every argument, including the cost type, to 0.
        /// </summary>
        public ShipSkillLearnRetry()
            : this(0, 0, 0, 0)
        {
        }

        public ShipSkillLearnRetry(long shipId, int slotId, int skillBookId, int costType)
        {
            this.ApiName = "ship_skill_learn_retry";
            this.Request = new RequestBody(shipId, slotId, skillBookId, costType);
        }

        public IObservable<ShipSkillLearnRetry> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipSkillLearnRetry>();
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
            [SerializeField] private long ship_id;
            [SerializeField] private int slot_id;
            [SerializeField] private int skill_book_id;
            /// <summary>
            /// The cost type is serialized as a raw int; no set of allowed values is defined or
            /// checked here.
            /// </summary>
            [SerializeField] private int cost_type;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, int slotId, int skillBookId, int costType)
            {
                this.ship_id = shipId;
                this.slot_id = slotId;
                this.skill_book_id = skillBookId;
                this.cost_type = costType;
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
                public class PlayerData
                {
                    /// <summary>
                    /// Both counts arrive in every reply; each is the value the server sends, not a
                    /// difference computed on the client side.
                    /// </summary>
                    [SerializeField] private int update_ingot;
                    [SerializeField] private int update_retry_ticket;
                    public int UpdateIngot { get{return this.update_ingot;} }
                    public int UpdateRetryTicket { get{return this.update_retry_ticket;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// Holds the skill info the server returns after the retry, replacing nothing by
                /// itself; callers apply it where needed.
                /// </summary>
                [SerializeField] private CommonShip.SkillInfoData update_ship_skill;
                public PlayerData Player { get{return this.player;} }
                public CommonShip.SkillInfoData UpdateShipSkill { get{return this.update_ship_skill;} }
            }
        }
    }
}
