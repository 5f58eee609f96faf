/*
 * Builds the request that starts a battle on the tree (任務の樹) and parses the reply into the shared
 * player, enemy, field and master battle blocks. It matches BattleQuestPlay field for field,
 * except that tree_id takes the place of quest_id, so the two payloads differ only in that key and
 * the endpoint name. The constructor fixes the endpoint and request. SetResponseBody stores the
 * parsed body as ResponseBase, Response and the unwrapped ResponseData, which stay null until
 * then.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///任務の樹戦闘開始
    ///<summary>
    public class BattleTreePlay : CommandBase
    {
        /// <summary>
        /// The same object as Response.Data, cast once here so readers skip the cast.
        /// </summary>
        public ResponseBody.BasicData ResponseData { get; private set; }
        public ResponseBody Response { get; private set; }

        /// <summary>
        /// Defaults: all ids zero, an empty ration array, an empty friend code and zero for
        /// isLoadMaster, so no reference field in the request is null.
        /// </summary>
        public BattleTreePlay()
            : this(0, 0, 0, 0, new int[0], string.Empty, 0)
        {
        }

        /// <summary>
        /// treeId goes first where the quest version takes questId. The rest of the argument order
        /// matches BattleQuestPlay.
        /// </summary>
        public BattleTreePlay(int treeId, int stageId, int fleetId, int formationId, int[] rationIds, string friendCode, int isLoadMaster)
        {
            this.ApiName = "battle_tree_play";
            this.Request = new RequestBody(treeId, stageId, fleetId, formationId, rationIds, friendCode, isLoadMaster);
        }

        public override void SetResponseBody(string json)
        {
            // Field names drive the mapping, so a reply key that matches no field is dropped
            // without error.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.Response = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            /// <summary>
            /// The only request key that differs from the quest start request.
            /// </summary>
            [SerializeField] private int tree_id;
            [SerializeField] private int stage_id;
            [SerializeField] private int fleet_id;
            [SerializeField] private int formation_id;
            [SerializeField] private int[] ration_ids;
            [SerializeField] private string friend_code;
            [SerializeField] private int is_load_master;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int treeId, int stageId, int fleetId, int formationId, int[] rationIds, string friendCode, int isLoadMaster)
            {
                this.tree_id = treeId;
                this.stage_id = stageId;
                this.fleet_id = fleetId;
                this.formation_id = formationId;
                this.ration_ids = rationIds;
                this.friend_code = friendCode;
                this.is_load_master = isLoadMaster;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// A non-BasicData value assigned through the setter becomes null because of 'as'.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// Field names here are the JSON keys of the battle blocks. Renaming one leaves its
                /// property at its default after parsing.
                /// </summary>
                [SerializeField] private CommonBattle.PlayerData player;
                [SerializeField] private CommonBattle.EnemyData enemy;
                [SerializeField] private CommonBattle.FieldData field;
                [SerializeField] private CommonBattle.MasterData master;
                public CommonBattle.PlayerData Player { get{return this.player;} }
                public CommonBattle.EnemyData Enemy { get{return this.enemy;} }
                public CommonBattle.FieldData Field { get{return this.field;} }
                public CommonBattle.MasterData Master { get{return this.master;} }
            }
        }
    }
}
