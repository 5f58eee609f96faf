/*
 * Fetches what is needed before sallying into one stage of a quest. The constructor sends the
 * quest id and stage id. SetResponseBody parses the JSON reply with JsonUtility, keeps it as
 * ResponseBase and exposes the typed payload as ResponseData. That payload splits into player
 * data, which holds food, the main fleet id and the chosen ration recipe ids, and master data,
 * which holds the full recipe records.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///クエスト出撃情報取得
    ///<summary>
    public class QuestSallyInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the main constructor, so both ids are 0.
        /// </summary>
        public QuestSallyInfo()
            : this(0, 0)
        {
        }

        public QuestSallyInfo(int questId, int stageId)
        {
            this.ApiName = "quest_sally_info";
            // Quest id comes before stage id; both are ints, so swapped arguments still compile.
            this.Request = new RequestBody(questId, stageId);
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
            [SerializeField] private int quest_id;
            [SerializeField] private int stage_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int questId, int stageId)
            {
                this.quest_id = questId;
                this.stage_id = stageId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// Narrowing with as means a value of any other ResponseDataBase type leaves the field
            /// null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    /// <summary>
                    /// A single Common.ItemData, not an array like most lists in these replies.
                    /// </summary>
                    [SerializeField] private Common.ItemData food;
                    [SerializeField] private int main_fleet_id;
                    /// <summary>
                    /// Holds only ids; the full Common.RationRecipeData records arrive separately
                    /// in MasterData.ration_recipe_list.
                    /// </summary>
                    [SerializeField] private int[] ration_recipe_ids;
                    public Common.ItemData Food { get{return this.food;} }
                    public int MainFleetId { get{return this.main_fleet_id;} }
                    public int[] RationRecipeIds { get{return this.ration_recipe_ids;} }
                }

                [Serializable]
                public class MasterData
                {
                    [SerializeField] private Common.RationRecipeData[] ration_recipe_list;
                    public Common.RationRecipeData[] RationRecipeList { get{return this.ration_recipe_list;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private MasterData master;
                public PlayerData Player { get{return this.player;} }
                public MasterData Master { get{return this.master;} }
            }
        }
    }
}
