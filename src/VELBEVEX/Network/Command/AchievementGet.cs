/*
 * Command for the "achievement_get" API, which sends one mission id and receives the updated
 * mission list, level-up info and a single reward. The JSON response is parsed with JsonUtility,
 * which matches keys to the serialized field names, and is kept both as the base body and as typed
 * data.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///業績報酬受け取り
    ///<summary>
    public class AchievementGet : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to mission id 0, so a command built this way sends 0 unless its request is
        /// replaced.
        /// </summary>
        public AchievementGet()
            : this(0)
        {
        }

        public AchievementGet(int missionId)
        {
            this.ApiName = "achievement_get";
            this.Request = new RequestBody(missionId);
        }

        public IObservable<AchievementGet> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<AchievementGet>();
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
            /// <summary>
            /// Serialized as "mission_id"; renaming the field changes the key that is sent.
            /// </summary>
            [SerializeField] private int mission_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int missionId)
            {
                this.mission_id = missionId;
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
                [SerializeField] private CommonAchievement.MissionData[] mission_list;
                [SerializeField] private Common.LevelupInfoData levelup_info;
                [SerializeField] private Common.ItemData reward;
                /// <summary>
                /// Holds the mission list after the reward is taken, not the split lists that the
                /// "achievement" command returns.
                /// </summary>
                public CommonAchievement.MissionData[] MissionList { get{return this.mission_list;} }
                public Common.LevelupInfoData LevelupInfo { get{return this.levelup_info;} }
                public Common.ItemData Reward { get{return this.reward;} }
            }
        }
    }
}
