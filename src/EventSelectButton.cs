/*
 * A scroll-list button for one event. SetData loads the banner, sets the header state, registers
 * the tap handler and picks a time label. A tap, when Enable is true, stores the event id in the
 * managers for its type and changes scene. For a running event, SetRestTime refreshes the
 * remaining-time label from the model's timer and calls ReLoad when the countdown ends.
 */
using System;
using UnityEngine;
using UniRx;
using VELBEVEX.Network;
using VELBEVEX.Text;
using UnityEngine.UI;


namespace Marine
{
	namespace Menu
	{
		namespace Sally
		{
			public class EventSelectButton : ScrollItemBase
			{


				[SerializeField]
				private EventSelectButtonView view;
				public EventSelectButtonView View { get { return view; } }

				[SerializeField]
				private RectTransform rect;
				public RectTransform Rect { get { return rect; } }

				/// <summary>
				/// Invoked when the event's countdown completes; does nothing by default.
				/// </summary>
				public Action ReLoad = () => { };

				public bool Enable { get; set; }
				private IDisposable updateDisposable = null;


				public void SetData(Sally.EventModel model)
				{
					
					// Hides the banner at once (duration 0), then fades it in over 0.2 seconds
					// once the texture arrives.
					view.Banner.CrossFadeAlpha(0, 0, false);
					model.LoadBanner(tex => {
						view.Banner.texture = tex;
						view.Banner.CrossFadeAlpha(1, 0.2f, false);
					});
					view.Header.SetState(model.State);
					view.SetOption(model.CampaignTitle);

					SetObserver(() =>
					{
						if (Enable)
						{
							EventModelManager.Instance.SetCurrentEventId(model.Id);
							SallyModelManager.Instance.ReleaseSallyInfo();
							// Tower has no case here or in GotoNextScene, so tapping it stores the
							// id but changes no scene.
							switch (model.EventType)
							{
								case EventModel.SallyEventType.Competition:
									Menu.Competition.CompetitionModelManager.Instance.CompetitionId = model.Id;
									break;

								case EventModel.SallyEventType.Daily:
									Menu.Daily.DailyModelManager.Instance.DailyId = model.Id;
									Menu.Daily.DailyModelManager.Instance.ClearDifficulty();
									break;
							}

							GotoNextScene(model.EventType);
						}
					});

					// The comparisons are strict: only an event strictly between start and end
					// gets a countdown, a past event shows its end time, and anything else,
					// including exact boundary times, shows the period.
					if (model.StartTime < TimeManager.Instance.GetCurrentTime() && TimeManager.Instance.GetCurrentTime() < model.EndTime)
					{
						SetRestTime(model);
					}
					else if (model.EndTime < TimeManager.Instance.GetCurrentTime())
					{
						view.SetTime(TimeManager.Instance.GetEndTimeString(model.EndTime));
					}
					else
					{
						view.SetDurtion(TimeManager.Instance.GetStartTimeString(model.StartTime), TimeManager.Instance.GetStartTimeString(model.EndTime));
					}
				}

				private void GotoNextScene(EventModel.SallyEventType eventType)
				{
					switch (eventType)
					{
						case EventModel.SallyEventType.Competition:
							SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("CompetitionTop", null, null);
							break;
						case EventModel.SallyEventType.Daily:
							// If stage loading fails, the player goes to Home.
							Daily.DailyModelManager.Instance.LoadStage(()=>{
								SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("DailyStageSelect", null, null);
							}, error=>{
								SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Home", null, null);
							});
							break;
					}
				}

				public void SetRestTime(Sally.EventModel model)
				{
					SetRestTimeCount(model);
					// The model's timer updates RemainingTime and RestTime each second and calls
					// ReLoad on completion; the label itself is refreshed through the RestTime
					// subscription below.
					model.SetUpdateObserver(
						this,
						() => { },
						() => { updateDisposable = null; ReLoad(); },
						1
					);
					if (updateDisposable != null) { updateDisposable.Dispose(); }
					// The subscription is replaced on each call and tied to this component's
					// lifetime.
					updateDisposable = model.RestTime.Subscribe(st => SetRestTimeCount(model)).AddTo(this);
				}

				public void SetRestTimeCount(Sally.EventModel model)
				{
					// Computed afresh from EndTime rather than from the RestTime value.
					var time = TimeManager.Instance.GetTimeToTargetTime(model.EndTime);

					// Picks the largest unit: 2 days 5 hours shows days, and 3 hours 20 minutes
					// shows hours.
					if (time.Days > 0)
					{
						view.SetTime(string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.EventSelect.RemainingDay), time.Days));
						return;
					}

					if (time.Hours > 0)
					{
						view.SetTime(string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.EventSelect.RemainingHour), time.Hours));
						return;
					}

					// Under an hour with 0 whole minutes, such as 40 seconds left, shows 1 minute
					// rather than 0.
					var minute = time.Minutes == 0 ? 1 : time.Minutes;
					view.SetTime(string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.EventSelect.RemainingMinute), minute));
				}

				public void SetScale(float ratio)
				{
					rect.localScale = new Vector2(ratio, ratio);
				}
			}
		}
	}
}
