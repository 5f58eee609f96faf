/*
 * Holds the player's missions in three category lists (achievements, tasks and special tasks) and
 * keeps a reactive count of cleared missions for each category. Load fetches all three lists from
 * the server and rebuilds them. ReceiveReward claims one mission and swaps in the server's new
 * list for that mission's category, while ReceiveRewardAll claims everything and rebuilds all
 * three lists. Each successful response updates the lists first, then the three counts, and only
 * then runs the caller's completion callback, so count subscribers and the callback both see the
 * new lists. GetMissionModels and GetMissionModel read the lists for the UI.
 */
namespace Marine.Menu.Achievement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VELBEVEX.Network;
    using UnityEngine;
    using UniRx;

    public class AchievementModel : SingletonClass<AchievementModel>
    {
        /// <summary>
        /// These lists are rebuilt wholesale on every server response rather than patched entry by
        /// entry. The same list objects are cleared and refilled, so a list that GetMissionModels
        /// returned unfiltered reflects later rebuilds.
        /// </summary>
        private List<MissionModel> AchievementList = new List<MissionModel>();
        private List<MissionModel> TaskList = new List<MissionModel>();
        private List<MissionModel> SpecialTaskList = new List<MissionModel>();

        /// <summary>
        /// A mission counts as cleared when CurrentProgress &gt;= MaxProgress. These counts are
        /// recomputed only inside the three network success callbacks.
        /// </summary>
        private ReactiveProperty<int> achievementClearNum = new ReactiveProperty<int>();
        private ReactiveProperty<int> taskClearNum = new ReactiveProperty<int>();
        private ReactiveProperty<int> specialTaskClearNum = new ReactiveProperty<int>();

        public List<MissionModel> SelectList { get; private set; } = null;

        public MissionModel ReceiveMissionModel { get; private set; } = null;
        public List<MissionModel> ReceiveMissionModelList { get; private set; } = null;

        /// <summary>
        /// Set from the server response by both reward-claiming methods, and stays null until one
        /// of them succeeds.
        /// </summary>
        public LevelupInfoModel LevelupInfo { get; private set; } = null;

        public ReactiveProperty<int> AchievementClearNum
        {
            get { return this.achievementClearNum; }
        }
        public ReactiveProperty<int> TaskClearNum
        {
            get { return this.taskClearNum; }
        }
        public ReactiveProperty<int> SpecialTaskClearNum
        {
            get { return this.specialTaskClearNum; }
        }

        /// <summary>
        /// True when at least one mission in any list has reached its MaxProgress. The lists are
        /// checked in order and the check stops at the first hit; with all three lists empty, as
        /// before Load succeeds, the result is false.
        /// </summary>
        public bool IsReceiveAll
        {
            get
            {
                if(this.AchievementList.Exists(model => model.CurrentProgress >= model.MaxProgress))
                {
                    return true;
                }
                if(this.TaskList.Exists(model => model.CurrentProgress >= model.MaxProgress))
                {
                    return true;
                }
                if(this.SpecialTaskList.Exists(model => model.CurrentProgress >= model.MaxProgress))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// データ取得
        /// </summary>
        public void Load(System.Action completeEvent, System.Action<NetworkException> errorEvent)
        {
            // The lists stay untouched until the request succeeds. On failure only errorEvent
            // runs, and the `as` cast passes null if the exception is not a NetworkException.
            Achievement network = new Achievement();
            network.OnRequestAsObservable<Achievement>()
            .Subscribe(
                _ =>
                {
                    // Clearing first means missions the server no longer returns disappear instead
                    // of lingering beside the new ones.
                    this.AchievementList.Clear();
                    this.TaskList.Clear();
                    this.SpecialTaskList.Clear();

                    foreach (CommonAchievement.MissionData data in _.ResponseData.AchievementList)
                    {
                        this.AchievementList.Add(new MissionModel(data));
                    }
                    foreach (CommonAchievement.MissionData data in _.ResponseData.TaskList)
                    {
                        this.TaskList.Add(new MissionModel(data));
                    }
                    foreach (CommonAchievement.MissionData data in _.ResponseData.SpecialTaskList)
                    {
                        this.SpecialTaskList.Add(new MissionModel(data));
                    }
                    // Counts are taken after all three lists are rebuilt and before completeEvent
                    // runs. Example: missions at 3/3, 5/5 and 1/4 give a count of 2.
                    this.achievementClearNum.Value = this.AchievementList.Count(model => model.CurrentProgress >= model.MaxProgress);
                    this.taskClearNum.Value = this.TaskList.Count(model => model.CurrentProgress >= model.MaxProgress);
                    this.specialTaskClearNum.Value = this.SpecialTaskList.Count(model => model.CurrentProgress >= model.MaxProgress);

                    completeEvent.Invoke();
                },
                ex =>
                {
                    errorEvent.Invoke(ex as NetworkException);
                }
            );
        }

        /// <summary>
        /// 報酬の受け取り
        /// </summary>
        public void ReceiveReward(int missionId, System.Action<ItemModel> completeEvent, System.Action<NetworkException> errorEvent)
        {
            AchievementGet network = new AchievementGet(missionId);
            network.OnRequestAsObservable<AchievementGet>()
            .Subscribe(
                _ =>
                {
                    // This must be fetched before ReplaceMissionModel. It returns the instance
                    // from the old list, which still holds the pre-claim state, and after the
                    // replacement its id may no longer be in any list.
                    this.ReceiveMissionModel = GetMissionModel(missionId);
                    // Only the category that contains missionId is replaced, using the response's
                    // MissionList; the other two lists keep their current entries.
                    this.ReplaceMissionModel(missionId, _.ResponseData.MissionList);
                    this.LevelupInfo = new LevelupInfoModel(_.ResponseData.LevelupInfo);

                    this.achievementClearNum.Value = this.AchievementList.Count(model => model.CurrentProgress >= model.MaxProgress);
                    this.taskClearNum.Value = this.TaskList.Count(model => model.CurrentProgress >= model.MaxProgress);
                    this.specialTaskClearNum.Value = this.SpecialTaskList.Count(model => model.CurrentProgress >= model.MaxProgress);
                    
                    // The single reward is wrapped in an ItemModel and handed over only after the
                    // lists, LevelupInfo and counts are updated.
                    completeEvent.Invoke(new ItemModel(_.ResponseData.Reward));
                },
                ex =>
                {
                    errorEvent.Invoke(ex as NetworkException);
                }
            );
        }

        /// <summary>
        /// 報酬の一括受け取り
        /// </summary>
        public void ReceiveRewardAll(System.Action<List<ItemModel>> completeEvent, System.Action<NetworkException> errorEvent)
        {
            AchievementGetAll network = new AchievementGetAll();
            network.OnRequestAsObservable<AchievementGetAll>()
            .Subscribe(
                _ =>
                {
                    this.AchievementList.Clear();
                    this.TaskList.Clear();
                    this.SpecialTaskList.Clear();

                    foreach (CommonAchievement.MissionData data in _.ResponseData.AchievementList)
                    {
                        this.AchievementList.Add(new MissionModel(data));
                    }
                    foreach (CommonAchievement.MissionData data in _.ResponseData.TaskList)
                    {
                        this.TaskList.Add(new MissionModel(data));
                    }
                    foreach (CommonAchievement.MissionData data in _.ResponseData.SpecialTaskList)
                    {
                        this.SpecialTaskList.Add(new MissionModel(data));
                    }

                    // One ItemModel is built per reward entry, in the server's order. An empty
                    // RewardList yields an empty list, not null.
                    var models = new List<ItemModel>();
                    foreach (Common.ItemData data in _.ResponseData.RewardList)
                    {
                        models.Add(new ItemModel(data));
                    }
                    this.LevelupInfo = new LevelupInfoModel(_.ResponseData.LevelupInfo);

                    this.achievementClearNum.Value = this.AchievementList.Count(model => model.CurrentProgress >= model.MaxProgress);
                    this.taskClearNum.Value = this.TaskList.Count(model => model.CurrentProgress >= model.MaxProgress);
                    this.specialTaskClearNum.Value = this.SpecialTaskList.Count(model => model.CurrentProgress >= model.MaxProgress);

                    completeEvent.Invoke(models);
                },
                ex =>
                {
                    errorEvent.Invoke(ex as NetworkException);
                }
            );
        }

        #region データの取得/更新

        /// <summary>
        /// When neither enable nor sort is set, this returns the live internal list, so callers
        /// that edit it change the model; either flag produces a new list instead. A type that
        /// matches no case falls through to a new empty list.
        /// </summary>
        public List<MissionModel> GetMissionModels(MissionType type, bool enable = false, bool sort = false)
        {
            List<MissionModel> missionModels = new List<MissionModel>();
            switch(type)
            {
                case MissionType.Achievement:
                    missionModels = this.AchievementList;
                    break;
                case MissionType.Task:
                    missionModels = this.TaskList;
                    break;
                case MissionType.SpecialTask:
                    missionModels = this.SpecialTaskList;
                    break;
            }
            if(enable)
            {
                // EndTime 0 means no deadline, and such missions are always kept. Otherwise a
                // mission stays only while the time left until EndTime is positive, so an expired
                // mission is dropped.
                missionModels = missionModels.Where(l => l.EndTime == 0 || SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(l.EndTime).TotalSeconds > 0).ToList();
            }
            if(sort)
            {
                // The later OrderByDescending sets the order, by progress ratio with the highest
                // first. LINQ sorting is stable, so missions with equal ratios keep the
                // ascending-Id order from OrderBy. Example: id 7 at 2/4, id 3 at 1/2 and id 5 at
                // 4/4 come out as 5, 3, 7.
                missionModels = missionModels.OrderBy(l => l.Id).OrderByDescending(l => (float)l.CurrentProgress / l.MaxProgress).ToList();
            }
            return missionModels;
        }

        /// <summary>
        /// Searches achievements, then tasks, then special tasks, and returns the first match. If
        /// an id appears in more than one list, the earlier category wins; an unknown id gives
        /// null.
        /// </summary>
        public MissionModel GetMissionModel(int missionId)
        {
            MissionModel model = null;

            model = this.AchievementList.Find(mission => mission.Id == missionId);
            if (model != null)
            {
                return model;
            }
            model = this.TaskList.Find(mission => mission.Id == missionId);
            if (model != null)
            {
                return model;
            }
            model = this.SpecialTaskList.Find(mission => mission.Id == missionId);

            return model;
        }

        /// <summary>
        /// The list to replace is chosen by where missionId currently lives, checked in the same
        /// order as GetMissionModel, and the whole list is replaced with replaceData rather than
        /// just the one entry. If no list holds the id, nothing changes and only a warning is
        /// logged.
        /// </summary>
        private void ReplaceMissionModel(int missionId, CommonAchievement.MissionData[] replaceData)
        {
            if (this.AchievementList.Exists(model => model.Id == missionId))
            {
                this.AchievementList.Clear();
                foreach (CommonAchievement.MissionData data in replaceData)
                {
                    this.AchievementList.Add(new MissionModel(data));
                }
            }
            else if (this.TaskList.Exists(model => model.Id == missionId))
            {
                this.TaskList.Clear();
                foreach (CommonAchievement.MissionData data in replaceData)
                {
                    this.TaskList.Add(new MissionModel(data));
                }
            }
            else if (this.SpecialTaskList.Exists(model => model.Id == missionId))
            {
                this.SpecialTaskList.Clear();
                foreach (CommonAchievement.MissionData data in replaceData)
                {
                    this.SpecialTaskList.Add(new MissionModel(data));
                }
            }
            else
            {
                Debug.LogWarning(string.Format("指定のmissionId({0})は存在しません", missionId));
            }
        }

        #endregion
    }
}
