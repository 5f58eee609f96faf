/*
 * Wraps one event from the network response, converts its type and state codes, and tracks the
 * time left until it ends. RestTime and RemainingTime are set at construction and refreshed by
 * UpdateValue. SetUpdateObserver calls UpdateValue once per interval until RemainingTime reaches
 * zero. The timer subscription is disposed when it is replaced, when its owner is destroyed, or in
 * the finalizer.
 */
using System;
using VELBEVEX.Network;
using UnityEngine;
using System.Linq;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		namespace Sally
		{
			public class EventModel
			{
				public enum SallyEventType
				{
					Daily = 1,
					Competition = 2,
					Tower = 3,
				};
				public enum EventState
				{ 
					NotReady = 1, 
					Open = 2,
					Close = 3,
				}
				private IDisposable updateDisposable = null;

				public EventModel(VELBEVEX.Network.Event.ResponseBody.BasicData.EventData data)
				{
					EventType = (SallyEventType)data.Type;
					Id = data.Id;
					Name = data.Name;
					CampaignTitle = data.CampaignTitle;
					Banner = new BannerModel(data.Banner);
					State = (EventState)data.State;
					// A state code of 0 is treated as Open.
					if (data.State == 0) { State = EventState.Open; }
					StartTime = data.StartTime;
					EndTime = data.EndTime;
					// UpdateValue counts down to CompletedEndTime, which starts equal to EndTime.
					CompletedEndTime = data.EndTime;
					restTime.Value = TimeManager.Instance.GetTimeToTargetTime(EndTime);
					RemainingTime = (long)TimeManager.Instance.GetTimeToTargetTime(EndTime).TotalSeconds;
					// Negative values clamp to zero: an event that ended 30 seconds ago gets
					// RemainingTime 0.
					if (RemainingTime < 0) { RemainingTime = 0; }
				}
				

				public SallyEventType EventType { get; private set; }
				public int Id { get; private set; }
				public string Name { get; private set; }
				public string CampaignTitle { get; private set; }
				public BannerModel Banner { get; private set; }
				public EventState State { get; private set; }
				public long StartTime { get; private set; }
				public long EndTime { get; private set; }
				/// <summary>
				/// The field initializer runs before the constructor, so restTime already exists
				/// when the constructor sets its value.
				/// </summary>
				private UniRx.ReactiveProperty<System.TimeSpan> restTime = new UniRx.ReactiveProperty<System.TimeSpan>();
				public UniRx.ReactiveProperty<System.TimeSpan> RestTime { get { return restTime; } }
				public long RemainingTime { get; private set; }
				public long CompletedEndTime { get; private set; }
				public Action OnComplete = () => { };
				public void SetUpdateObserver(UnityEngine.Component owner, Action onUpdate, Action onComplete, int interval = 1)
				{
					// Disposing any earlier subscription keeps a second call from running two
					// timers.
					if (updateDisposable != null) { updateDisposable.Dispose(); }
					// TakeWhile checks RemainingTime on each tick, so the tick after UpdateValue
					// reaches zero completes the stream, and the completion handler runs onUpdate
					// once more and then onComplete. AddTo ends the subscription when owner is
					// destroyed.
					updateDisposable = Observable.Interval(TimeSpan.FromSeconds(interval)).TakeWhile(x => RemainingTime > 0)
						.Subscribe(_ => { UpdateValue(); onUpdate(); }, () => { onUpdate(); onComplete(); updateDisposable = null; })
						.AddTo(owner);
				}
				public void UpdateValue()
				{
					RemainingTime = (long)TimeManager.Instance.GetTimeToTargetTime(CompletedEndTime).TotalSeconds;
					restTime.Value = TimeManager.Instance.GetTimeToTargetTime(CompletedEndTime);
					// Only RemainingTime is clamped at zero; RestTime keeps the raw span.
					if (RemainingTime < 0) { RemainingTime = 0; }
				}

				public void LoadBanner(Action<UnityEngine.Texture> onComplete)
				{
					Banner.LoadTexture(tex => onComplete(tex));
				}

				~EventModel()
				{
					if (updateDisposable != null) { updateDisposable.Dispose(); }
				}
			}
		}
	}
}
