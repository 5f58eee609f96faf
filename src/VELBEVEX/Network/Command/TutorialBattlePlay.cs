/*
 * Starts a tutorial battle by sending tutorial_battle_play with a progress value, and reads the
 * battle setup from the JSON reply. The constructor sets the api name and wraps progress in
 * RequestBody. SetResponseBody parses the reply with JsonUtility and exposes its data object as
 * ResponseData. That object holds player, enemy, field and master data in the shared CommonBattle
 * types, plus a random seed.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアル: 戦闘開始
    ///<summary>
    public class TutorialBattlePlay : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Progress defaults to 0 when no value is given.
        /// </summary>
        public TutorialBattlePlay()
            : this(0)
        {
        }

        public TutorialBattlePlay(int progress)
        {
            this.ApiName = "tutorial_battle_play";
            this.Request = new RequestBody(progress);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // ResponseBase keeps the whole parsed body, while ResponseData gives the typed view of
            // its data object.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int progress;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int progress)
            {
                this.progress = progress;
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
                /// These four fields reuse the CommonBattle classes, so the shape of this reply
                /// follows those types.
                /// </summary>
                [SerializeField] private CommonBattle.PlayerData player;
                [SerializeField] private CommonBattle.EnemyData enemy;
                [SerializeField] private CommonBattle.FieldData field;
                [SerializeField] private CommonBattle.MasterData master;
                /// <summary>
                /// The seed is an int taken unchanged from the reply.
                /// </summary>
                [SerializeField] private int random_seed;
                public CommonBattle.PlayerData Player { get{return this.player;} }
                public CommonBattle.EnemyData Enemy { get{return this.enemy;} }
                public CommonBattle.FieldData Field { get{return this.field;} }
                public CommonBattle.MasterData Master { get{return this.master;} }
                public int RandomSeed { get{return this.random_seed;} }
            }
        }
    }
}
