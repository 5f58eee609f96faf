/*
 * Singleton cache of event models keyed by event Id, filled by LoadEvent from a network request,
 * together with the id of the event the player chose. Callers read EventList or ExistEvent after
 * onSuccess.
 */
using VELBEVEX.Text;
using System;
using VELBEVEX.Network;
using UnityEngine;
using UniRx;
using System.Collections.Generic;

namespace Marine
{
	namespace Menu
	{
		namespace Sally
		{
			public class EventModelManager : SingletonClass<EventModelManager>
			{
				private Dictionary<int, EventModel> eventList = new Dictionary<int, EventModel>();
				private int selectedEventId;

				public Dictionary<int, EventModel> EventList { get { return eventList; } }
				public int SelectedEventId { get { return selectedEventId; } }

				public bool ExistEvent(int id) { return EventList.ContainsKey(id); }
				public void SetCurrentEventId(int eventId)
				{
					selectedEventId = eventId;
				}

				public void LoadEvent(Action onSuccess, Action onError)
				{
					// With server connection off, success is reported at once and the current list
					// is left as it is.
					if (!NetworkManager.Config.IsConnectServer)
					{
						onSuccess();
						return;
					}

					Clear();

					var request = new VELBEVEX.Network.Event();
					request.OnRequestAsObservable()
						.Subscribe(
						success => {
							// Cleared again on success so only this response's events remain; a
							// duplicate Id in the response makes Dictionary.Add throw.
							Clear();
							var res = success.ResponseData;
							for (int i = 0; i < res.EventList.Length; ++i)
							{

								var model = new EventModel(res.EventList[i]);
								eventList.Add(model.Id, model);
							}
							onSuccess();
						}, exception => {
							var error = (NetworkException)exception;
							// Errors at level Others show a network error popup and call onError
							// when it closes; other levels call onError directly.
							if (error.ErrorLevel == ErrorLevel.Others)
							{
								var errorId = error.ErrorId;
								PopupWindowManager.NetworkError(error.Message, () => onError());
							}
							else
							{
								onError();
							}
						});
				}
				void Clear()
				{
					eventList.Clear();
				}
			}
		}
	}
}
