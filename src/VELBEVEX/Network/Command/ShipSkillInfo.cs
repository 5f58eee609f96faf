/*
 * Fetches ship_skill_info for one ship. The reply gives the player's ingot, worker, screw and
 * retry-ticket counts, the ship's current skills as CommonShip.SkillInfoData entries, and a list
 * of learnable skills. Each learnable entry pairs a skill with its screw cost, required skill-book
 * item and success rate. The same four player counts reappear as updated values in the learn,
 * retry and skill level-up replies in this namespace. Parsing happens only in SetResponseBody.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船スキル情報取得
    ///<summary>
    public class ShipSkillInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Delegates with ship id 0 so the request body always exists.
        /// </summary>
        public ShipSkillInfo()
            : this(0)
        {
        }

        public ShipSkillInfo(long shipId)
        {
            this.ApiName = "ship_skill_info";
            this.Request = new RequestBody(shipId);
        }

        public IObservable<ShipSkillInfo> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipSkillInfo>();
        }

        public override void SetResponseBody(string json)
        {
            // A failed parse throws before ResponseBase or ResponseData change, so any earlier
            // reply stays in place.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private long ship_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId)
            {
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
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    [SerializeField] private int worker;
                    [SerializeField] private int screw;
                    [SerializeField] private int retry_ticket;
                    public int Ingot { get{return this.ingot;} }
                    public int Worker { get{return this.worker;} }
                    public int Screw { get{return this.screw;} }
                    public int RetryTicket { get{return this.retry_ticket;} }
                }

                [Serializable]
                public class LearnSkillData
                {
                    [SerializeField] private Common.ShipSkillData skill;
                    [SerializeField] private int need_screw;
                    /// <summary>
                    /// The required book is a full Common.ItemData, not just an id.
                    /// </summary>
                    [SerializeField] private Common.ItemData need_skill_book;
                    /// <summary>
                    /// The success rate is an int passed through as received; no scaling or
                    /// clamping is done here.
                    /// </summary>
                    [SerializeField] private int success_rate;
                    public Common.ShipSkillData Skill { get{return this.skill;} }
                    public int NeedScrew { get{return this.need_screw;} }
                    public Common.ItemData NeedSkillBook { get{return this.need_skill_book;} }
                    public int SuccessRate { get{return this.success_rate;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// Current skills and learnable skills are separate arrays with unrelated element
                /// types, so indexes in one do not match the other.
                /// </summary>
                [SerializeField] private CommonShip.SkillInfoData[] ship_skill_list;
                [SerializeField] private LearnSkillData[] learn_skill_list;
                public PlayerData Player { get{return this.player;} }
                public CommonShip.SkillInfoData[] ShipSkillList { get{return this.ship_skill_list;} }
                public LearnSkillData[] LearnSkillList { get{return this.learn_skill_list;} }
            }
        }
    }
}
