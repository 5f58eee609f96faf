using System;
using UnityEngine;
using UniRx;

namespace Marine.Menu
{
	/// <summary>
	/// Mini icon button.
	/// </summary>
	public class IconMiniButton<T> : MonoBehaviour where T : MonoBehaviour
	{
		/// <summary>
		/// Gets the spawned Instance.
		/// </summary>
		public T Get { get { return item; } }

		[SerializeField]
		private T prefab;

		[SerializeField]
		private IconMiniButtonView view;

		/// <summary>
		/// Item instance.
		/// </summary>
		private T item;

		/// <summary>
		/// Create ItemIcon.
		/// </summary>
		public T Create()
		{
			// Each call replaces the held instance; an earlier one is not destroyed and Get
			// returns only the newest.
			item = Instantiate(prefab);
			item.transform.SetParent(view.Layer, false);
			return item;
		}

		/// <summary>
		/// Set button event.
		/// </summary>
		public void SetObserver(Action onClick)
		{
			// Each call adds a subscription, so calling twice runs the action twice per click;
			// clicks within 0.5 s are throttled.
			view.Button
				.OnClickAsObservableWithTime(0.5f)
				.Subscribe(_ => onClick());
		}
			
		/// <summary>
		/// Set long press button event.
		/// </summary>
		/// <param name="onLongPress">On long press.</param>
		public virtual void SetLongPressObserver(Action onLongPress)
		{
			view.Button
				.OnLongPressAsObservable()
				.Subscribe(_ => onLongPress());
		}
	}
}
