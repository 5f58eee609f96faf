using UnityEngine;
using UniRx;
using System;

namespace Marine.Menu
{
	/// <summary>
	/// Small icon button.
	/// </summary>
	public class IconSmallButton<T> : MonoBehaviour where T : MonoBehaviour
	{
		/// <summary>
		/// Gets the spawned Instance.
		/// </summary>
		public T Get { get { return item; } }

		[SerializeField]
		private T prefab;

		[SerializeField]
		private IconSmallButtonView view;

		/// <summary>
		/// Item instance.
		/// </summary>
		private T item;

		/// <summary>
		/// Create Item.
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
		/// Set interactable.
		/// </summary>
		public void SetInteractable(bool interactable)
		{
			view.Button.interactable = interactable;
		}

		/// <summary>
		/// Set button event.
		/// </summary>
		public void SetObserver(Action onClick)
		{
			// Each call adds a subscription, so repeat calls stack handlers; clicks within 0.5 s
			// are throttled.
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
