/*
 * Command for the "achievement_get_all" API, which sends only the shared API header and receives
 * all three mission lists again together with every reward taken and level-up info. The JSON is
 * parsed with JsonUtility into ResponseBody, and the typed data is kept alongside the base body.
 * Unlike the single-mission command, rewards come back as an array, one entry per reward.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///業績報酬一括受け取り
    ///<summary>
    public class AchievementGetAll : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public AchievementGetAll()
        {
            this.ApiName = "achievement_get_all";
            this.Request = new RequestBody();
        }

        public IObservable<AchievementGetAll> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<AchievementGetAll>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data returns the private BasicData field, so this cast only gives the typed view.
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
                [SerializeField] private CommonAchievement.MissionData[] achievement_list;
                [SerializeField] private CommonAchievement.MissionData[] task_list;
                [SerializeField] private CommonAchievement.MissionData[] special_task_list;
                /// <summary>
                /// An array, where the single-mission command returns one reward object.
                /// </summary>
                [SerializeField] private Common.ItemData[] reward_list;
                [SerializeField] private Common.LevelupInfoData levelup_info;
                public CommonAchievement.MissionData[] AchievementList { get{return this.achievement_list;} }
                public CommonAchievement.MissionData[] TaskList { get{return this.task_list;} }
                public CommonAchievement.MissionData[] SpecialTaskList { get{return this.special_task_list;} }
                public Common.ItemData[] RewardList { get{return this.reward_list;} }
                public Common.LevelupInfoData LevelupInfo { get{return this.levelup_info;} }
            }
        }
    }
}
