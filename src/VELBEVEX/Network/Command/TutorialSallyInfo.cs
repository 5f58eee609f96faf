/*
 * Describes the tutorial_sally_info server command. The constructor builds a request that carries
 * a tutorial progress value. SetResponseBody turns the returned JSON into a ResponseBody, keeps it
 * as ResponseBase and exposes its data block as ResponseData. JsonUtility fills fields by exact
 * name, so every snake_case serialized field here must match its JSON key; a renamed field would
 * keep its default value. The response data has a player part (a food item, a main fleet id and
 * ration recipe ids) and a master list of ration recipes.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアル: 出撃情報取得
    ///<summary>
    public class TutorialSallyInfo : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The parameterless form sends progress 0.
        /// </summary>
        public TutorialSallyInfo()
            : this(0)
        {
        }

        public TutorialSallyInfo(int progress)
        {
            this.ApiName = "tutorial_sally_info";
            // The progress value is copied into the request when the command is built, so later
            // changes in the caller's variable do not reach it.
            this.Request = new RequestBody(progress);
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // This cast always succeeds because the Data getter returns the field declared as
            // BasicData. ResponseData is assigned only here, so it stays null until a response has
            // been applied.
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
