/*
 * Client-side state for one competition stage, copied from a server CompetitionData record, with
 * its rewards and war reports wrapped in their own models. The time left until EndTime comes from
 * the TimeManager singleton and is held twice: RemainingTime in whole seconds clamped at zero, and
 * RestTime as a reactive TimeSpan. SetUpdateObserver refreshes both on a timer and calls back the
 * owner until the seconds reach zero. The finalizer disposes a timer that is still held.
 */
using System;
using UnityEngine;
using static VELBEVEX.Network.Competition;
using UniRx;
using Marine.Menu.Sally;

namespace Marine.Menu.Competition
{
    public class CompetitionModel
    {
        private IDisposable updateDisposable;
        /// <summary>
        /// Unlike RemainingTime, it is never clamped; it holds TimeManager's span unchanged, even
        /// if that span is negative.
        /// </summary>
        private ReactiveProperty<TimeSpan> restTime = new ReactiveProperty<TimeSpan>();

        public enum StageState
        {
            NeverOpened = 0,                // 未解禁
            Open        = 1,                // 開催中
            NotOpen     = 2,                // 開催待ち
            IsAggregating = 3,              // 集計中
        }

        public CompetitionModel(ResponseBody.BasicData.CompetitionData data)
        {
            Id = data.Id;
            // The integer is cast directly, so a value outside 0 to 3 becomes an unnamed
            // StageState.
            State = (StageState)data.State;
            StageName = data.StageName;
            Banner = new BannerModel(data.Banner);
            StartTime = data.StartTime;
            EndTime = data.EndTime;
            ContributionPoint = data.ContributionPoint;
            MaxHp = data.MaxHp;
            RestHp = data.RestHp;
            // Each server reward is wrapped one-to-one, in the same order.
            DestroyRewardList = new RewardModel[data.DestroyRewardList.Length];

            for(int i = 0; i < DestroyRewardList.Length; i++)
            {
                DestroyRewardList[i] = new RewardModel(data.DestroyRewardList[i]);
            }

            TotalContributionReward = new ItemModel(data.TotalContributionReward);
                
            // The countdown target is the stage's EndTime.
            CompletedEndTime = data.EndTime;
            restTime.Value = SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(CompletedEndTime);
            // The cast truncates seconds toward zero, e.g. 59.9 seconds gives 59.
            RemainingTime = (long)SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(CompletedEndTime).TotalSeconds;

            if (RemainingTime < 0) RemainingTime = 0;

            WarReportList = new WarReporModel[data.WarReportList.Length];

            for(int i = 0; i < WarReportList.Length; i++)
            {
                WarReportList[i] = new WarReporModel(data.WarReportList[i]);
            }

            IsDestroy = data.IsDestroy;

            IsShowResult = data.IsShowResult;
        }

        /// <summary>
        /// 合戦ステージのID
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// 現在の解禁状態
        /// </summary>
        public StageState State { get; private set; }

        /// <summary>
        /// ステージ名
        /// </summary>
        public string StageName { get; private set; }

        /// <summary>
        /// ステージバナー
        /// </summary>
        public BannerModel Banner { get; private set; }

        /// <summary>
        /// 開始時刻
        /// </summary>
        public long StartTime { get; private set; }

        /// <summary>
        /// 終了時刻
        /// </summary>
        public long EndTime { get; private set; }
        /// <summary>
        /// 貢献度
        /// </summary>
        public int ContributionPoint { get; private set; }

        /// <summary>
        /// 合戦ステージのHP
        /// </summary>
        public int MaxHp { get; private set; }

        /// <summary>
        /// 残りHP
        /// </summary>
        public int RestHp { get; private set; }

        /// <summary>
        /// 撃沈にかかった解禁報酬
        /// </summary>
        public RewardModel[] DestroyRewardList { get; private set; }

        /// <summary>
        /// 総貢献度報酬形式
        /// </summary>
        public ItemModel TotalContributionReward { get; private set; }

        /// <summary>
        /// 戦果配列
        /// </summary>
        public WarReporModel[] WarReportList { get; private set; }

        /// <summary>
        /// ゲージ判断用
        /// </summary>
        public bool IsDestroy { get; private set; }

        /// <summary>
        /// 演出用判定
        /// </summary>
        public bool IsShowResult { get; private set; }

        public ReactiveProperty<System.TimeSpan> RestTime { get { return restTime; } }
        public long RemainingTime { get; private set; }
        public long CompletedEndTime{ get; private set; }

        public void FinishResult()
        {
            IsShowResult = false;
        }

        /// <summary>
        /// Any earlier timer is disposed first, so one model runs at most one timer. Every interval
        /// seconds the values are refreshed and onUpdate runs. TakeWhile checks RemainingTime
        /// before each tick, so once an update leaves it at 0 the next tick completes the stream;
        /// completion calls onUpdate once more and clears the field. AddTo ties the subscription to
        /// owner's lifetime.
        /// </summary>
        public void SetUpdateObserver(Component owner, System.Action onUpdate, int interval = 1)
        {
            if (updateDisposable != null)
                updateDisposable.Dispose();

            updateDisposable = Observable.Interval(TimeSpan.FromSeconds(interval))
                .TakeWhile((x) => 0 < RemainingTime)
                .Subscribe(
                    (_) =>
                    {
                        UpdateValue();
                        onUpdate();
                    },
                    () =>
                    {
                        onUpdate();
                        updateDisposable = null;
                    })
            .AddTo(owner);
        }

        public void UpdateValue()
        {
			// Same computation as in the constructor; RestTime subscribers receive the raw span
			// before RemainingTime is clamped.
			RemainingTime = (long)SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(CompletedEndTime).TotalSeconds;
            restTime.Value = SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(CompletedEndTime);
			
			if (RemainingTime < 0) RemainingTime = 0;
		}

        /// <summary>
        /// バナー読み込み
        /// </summary>
        public void LoadBanner(System.Action<Texture> onComplete)
        {
            // Passes the texture from BannerModel.LoadTexture through to onComplete.
            Banner.LoadTexture((Texture tex) =>
            {
                onComplete(tex);
            }); 
        }

        /// <summary>
        /// Disposes a timer still held when the object is finalized.
        /// </summary>
        ~CompetitionModel()
        {
            if (updateDisposable != null)
                updateDisposable.Dispose();
        }

        /// <summary>
        /// One war report entry: the user's name and contribution points, copied from the server
        /// data.
        /// </summary>
        public class WarReporModel
        {
            public WarReporModel(ResponseBody.BasicData.CompetitionData.WarReportData data)
            {
                UserName = data.UserName;
                ContributionPoint = data.ContributionPoint;
            }

            public string UserName { get; private set; }
            public int ContributionPoint{ get; private set; } 
        }
    }
}
