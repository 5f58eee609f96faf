/*
 * Builds the tree_sally_info request from a tree id and a stage id, and turns the server's JSON
 * reply into typed data. The constructor stores the api name and a RequestBody whose serialized
 * fields carry the two ids. When given the reply text, SetResponseBody parses it with Unity's
 * JsonUtility into ResponseBody and exposes its data object as ResponseData. The reply holds
 * player values (a food item, a main fleet id and ration recipe ids) and a master list of ration
 * recipes.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///任務の樹出撃情報取得
    ///<summary>
    public class TreeSallyInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Passes 0 for both ids to the two-argument constructor, so an instance built without
        /// arguments still has an api name and a request body.
        /// </summary>
        public TreeSallyInfo()
            : this(0, 0)
        {
        }

        public TreeSallyInfo(int treeId, int stageId)
        {
            this.ApiName = "tree_sally_info";
            this.Request = new RequestBody(treeId, stageId);
        }

        public override void SetResponseBody(string json)
        {
            // Parsing comes first: if JsonUtility throws on malformed text, neither ResponseBase
            // nor ResponseData is changed.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast cannot fail, because ResponseBody.Data only ever returns its BasicData
            // field; a null data field simply gives a null ResponseData.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int tree_id;
            [SerializeField] private int stage_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int treeId, int stageId)
            {
                this.tree_id = treeId;
                this.stage_id = stageId;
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
                    [SerializeField] private Common.ItemData food;
                    [SerializeField] private int main_fleet_id;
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
