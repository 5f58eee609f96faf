/*
 * Sends ship_skill_levelup_play with a ship id, slot id and level. The reply gives the player's
 * updated worker count and the ship's updated skill info. ResponseData exposes these after
 * SetResponseBody parses the server's JSON.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///艦船スキルレベルアップ
    ///<summary>
    public class ShipSkillLevelupPlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Ship id, slot id and level all default to 0.
        /// </summary>
        public ShipSkillLevelupPlay()
            : this(0, 0, 0)
        {
        }

        public ShipSkillLevelupPlay(long shipId, int slotId, int level)
        {
            this.ApiName = "ship_skill_levelup_play";
            this.Request = new RequestBody(shipId, slotId, level);
        }

        public IObservable<ShipSkillLevelupPlay> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<ShipSkillLevelupPlay>();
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
            [SerializeField] private int level;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(long shipId, int slotId, int level)
            {
                this.ship_id = shipId;
                this.slot_id = slotId;
                // The level is stored as passed; this code does not compare it with the skill's
                // current level.
                this.level = level;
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
                    /// Only the worker count comes back, so among the player counts the info
                    /// command reports, this reply refreshes worker alone.
                    /// </summary>
                    [SerializeField] private int update_worker;
                    public int UpdateWorker { get{return this.update_worker;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// Uses the same CommonShip.SkillInfoData shape as the learn and retry replies.
                /// </summary>
                [SerializeField] private CommonShip.SkillInfoData update_ship_skill;
                public PlayerData Player { get{return this.player;} }
                public CommonShip.SkillInfoData UpdateShipSkill { get{return this.update_ship_skill;} }
            }
        }
    }
}
