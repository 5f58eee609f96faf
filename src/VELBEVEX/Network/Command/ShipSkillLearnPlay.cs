/*
 * Sends ship_skill_learn_play with a ship id, slot id and skill-book id. The reply carries the
 * player's updated screw count and skill-book item, a result with a success flag and two retry
 * prices, and the updated skill info for the ship. ShipSkillLearnRetry sends the same three ids
 * plus a cost type. ResponseData holds these parts once SetResponseBody has run.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船スキル習得
    ///<summary>
    public class ShipSkillLearnPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// All three ids default to 0.
        /// </summary>
        public ShipSkillLearnPlay()
            : this(0, 0, 0)
        {
        }

        public ShipSkillLearnPlay(long shipId, int slotId, int skillBookId)
        {
            this.ApiName = "ship_skill_learn_play";
            this.Request = new RequestBody(shipId, slotId, skillBookId);
        }

        public IObservable<ShipSkillLearnPlay> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipSkillLearnPlay>();
        }

        public override void SetResponseBody(string json)
        {
            // Parsing into a new ResponseBody each time means no field from an earlier reply
            // survives a later SetResponseBody call.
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

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, int slotId, int skillBookId)
            {
                this.ship_id = shipId;
                this.slot_id = slotId;
                this.skill_book_id = skillBookId;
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
                    [SerializeField] private int update_screw;
                    /// <summary>
                    /// The skill book comes back as a whole Common.ItemData, not as a count.
                    /// </summary>
                    [SerializeField] private Common.ItemData update_skill_book;
                    public int UpdateScrew { get{return this.update_screw;} }
                    public Common.ItemData UpdateSkillBook { get{return this.update_skill_book;} }
                }

                /// <summary>
                /// Carries the outcome flag and both retry prices, one in ingots and one in
                /// tickets, side by side in a single object.
                /// </summary>
                [Serializable]
                public class SkillLearnResultData
                {
                    [SerializeField] private bool is_succeeded;
                    [SerializeField] private int need_retry_ingot;
                    [SerializeField] private int need_retry_ticket;
                    public bool IsSucceeded { get{return this.is_succeeded;} }
                    public int NeedRetryIngot { get{return this.need_retry_ingot;} }
                    public int NeedRetryTicket { get{return this.need_retry_ticket;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private SkillLearnResultData skill_learn_result;
                /// <summary>
                /// Holds the ship's skill info as the server reports it after this call, in the
                /// same CommonShip.SkillInfoData shape the info command lists.
                /// </summary>
                [SerializeField] private CommonShip.SkillInfoData update_ship_skill;
                public PlayerData Player { get{return this.player;} }
                public SkillLearnResultData SkillLearnResult { get{return this.skill_learn_result;} }
                public CommonShip.SkillInfoData UpdateShipSkill { get{return this.update_ship_skill;} }
            }
        }
    }
}
