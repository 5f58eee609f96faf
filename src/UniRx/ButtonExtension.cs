using System;
using UnityEngine.UI;
using UniRx.Triggers;

namespace UniRx
{
	/// <summary>
	/// Click streams that let through only the first click of a burst, so a double tap acts once,
	/// and a long press stream.
	/// </summary>
	public static class ButtonExtension
	{
		/// <summary>
		/// Clicks within time seconds after a passed click are dropped.
		/// </summary>
		public static IObservable<Unit> OnClickAsObservableWithTime(this Button button, float time = 0.5f)
		{
			return button.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(time));
		}

		/// <summary>
		/// Clicks within frame frames after a passed click are dropped.
		/// </summary>
		public static IObservable<Unit> OnClickAsObservableWithFrame(this Button button, int frame)
		{
			return button.OnClickAsObservable().ThrottleFirstFrame(frame);
		}

		/// <summary>
		/// Emits as soon as the button is pressed down, without waiting for the release.
		/// </summary>
		public static IObservable<Unit> OnPressAsObservable(this Button button)
		{
			return button.OnPointerDownAsObservable().Select(_ => Unit.Default);
		}

		/// <summary>
		/// Emits time once the button has been held down for time seconds; releasing or leaving
		/// the button earlier cancels that press.
		/// </summary>
		public static IObservable<float> OnLongPressAsObservable(this Button button, float time = 0.5f)
		{
			return button.OnPointerDownAsObservable()
				.SelectMany(_ => Observable.Timer(TimeSpan.FromSeconds(time))
					.TakeUntil(button.OnPointerUpAsObservable())
					.TakeUntil(button.OnPointerExitAsObservable())
					.Select(__ => time));
		}
	}
}
