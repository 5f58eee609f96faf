/*
 * Holds one expedition sea area, copied from the patrol-info response, and tracks its run state on
 * the client. The UpdateExpeditionInfo overloads apply either a start response (new state, fleet,
 * completion time, repeat data) or a completed response, which resets the area to Expeditable with
 * fleet 0. CheckExpeditionFinished compares CompleteTime with the time manager's clock. It marks
 * the area Finished once that time has passed, and for consecutive runs it recomputes
 * CompletedCount from the time left. CounterTimer is a reactive time value seeded with one run's
 * length, and RefreshCounterTimer replaces it.
 */
using System;
using VELBEVEX.Network;
using Marine.Menu.Home.Port.Expedition.Reward;
using UniRx;

namespace Marine.Menu.Home.Port.Expedition
{
	public class ExpeditionSeaModel
	{
		public ExpeditionSeaModel (ExpeditionPatrolInfo.ResponseBody.BasicData.ExpeditionGroupData.ExpeditionData expeditionData)
		{
			ExpeditionId = expeditionData.Id;
			SortId = expeditionData.SortId;
			Name = expeditionData.Name;
			EventFinishTime = expeditionData.EventFinishTime;
			ImageId = expeditionData.ImageId;
			ExpeditionSeconds = expeditionData.ExpeditionSeconds;
			RecommendedShipCategoryArray = expeditionData.RecommendedShipCategory;
			RecommendedCapability = expeditionData.RecommendedCapability;
			PossibleRewardList = ItemManager.CreateItemArray(expeditionData.PossibleRewardList);
			ExpeditionState = (ExpeditionState)expeditionData.State;
			FleetId = expeditionData.FleetId;
			ShortcutIngot = expeditionData.ShortcutIngot;
			ShortcutTicket = new ItemModel (expeditionData.ShortcutTicket);
			CompleteTime = expeditionData.CompleteTime;
			IsConsecutive = expeditionData.IsConsecutive;
			CompletedCount = expeditionData.CompletedCount;
            // Seeded with one full run, e.g. ExpeditionSeconds 600 gives 00:10:00.
            CounterTimer = new ReactiveProperty<TimeSpan>(TimeSpan.FromSeconds(ExpeditionSeconds));
		}
		
		public int ExpeditionId { get; private set; }

		public int SortId { get; private set; }

		public string Name { get; private set; }

		public long EventFinishTime { get; private set; }

		public int ImageId { get; private set; }

		public int ExpeditionSeconds { get; private set; }

		public int[] RecommendedShipCategoryArray { get; private set; }

		public int RecommendedCapability { get; private set; }

		public ItemModel[] PossibleRewardList { get; private set; }

		public ExpeditionState ExpeditionState { get; private set; }

		public int FleetId { get; private set; }

		public int ShortcutIngot { get; private set; }

		public ItemModel ShortcutTicket { get; private set; }

		public long CompleteTime { get; private set; }

		public bool IsConsecutive { get; private set; }

		public int CompletedCount { get; private set; }

		public ReactiveProperty<TimeSpan> CounterTimer { get; private set; }

        public int RemainCount
        {
            // A single run always counts as 1 remaining; a consecutive run counts ConsecutiveCount
            // minus the runs already completed.
            get { return IsConsecutive ? ExpeditionModel.ConsecutiveCount - CompletedCount : 1; }
        }

		/// <summary>
		/// 遠征が終了したかチェック.
		/// </summary>
		public void CheckExpeditionFinished()
		{
			// A time span at or below zero means CompleteTime has passed, and the state becomes
			// Finished; otherwise only consecutive runs are updated.
			var expeditionTimeSpan = SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(CompleteTime);
			if (expeditionTimeSpan <= TimeSpan.Zero)
			{
				SetExpeditionFinished();
			}
			else
			{
				if (IsConsecutive)
				{
					var remainSeconds = 0;
					remainSeconds = (int)expeditionTimeSpan.TotalSeconds;
					// Skipping when ExpeditionSeconds is zero avoids a division by zero and leaves
					// CompletedCount unchanged.
					if (ExpeditionSeconds != 0)
					{
						// rate is the number of runs still left, counting the current one: with
						// ExpeditionSeconds 600 and 1500 s left, 1500/600 gives 2 by integer
						// division, so rate is 3 and CompletedCount becomes ConsecutiveCount - 3.
						var rate = ((remainSeconds / ExpeditionSeconds) + 1);
						CompletedCount = ExpeditionModel.ConsecutiveCount - rate;
					}
				}
			}
		}
		
		public void SetExpeditionFinished()
		{
			ExpeditionState = ExpeditionState.Finished;
		}

		public void UpdateExpeditionInfo(ExpeditionPatrolStart.ResponseBody.BasicData.ExpeditionData data)
		{
			ExpeditionState = (ExpeditionState)data.State;
			FleetId = data.FleetId;
			CompleteTime = data.CompleteTime;
			IsConsecutive = data.IsConsecutive;
			CompletedCount = data.CompletedCount;
		}

		public void UpdateExpeditionInfo(ExpeditionPatrolCompleted.ResponseBody.BasicData.ExpeditionData data)
		{
			// The data argument is not read; its type only selects this overload, and every field
			// is reset to idle values.
			ExpeditionState = ExpeditionState.Expeditable;
			FleetId = 0;
			IsConsecutive = false;
			CompleteTime = 0;
			CompletedCount = 0;
		}

		public void RefreshCounterTimer()
		{
			// The old property is disposed before it is replaced, so subscribers must subscribe
			// again to the new instance.
			CounterTimer.Dispose();
			CounterTimer = new ReactiveProperty<TimeSpan>(TimeSpan.FromSeconds(ExpeditionSeconds));
		}
	}
}
