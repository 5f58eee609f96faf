using System;
using UnityEngine;

namespace UniRx
{
	/// <summary>
	/// Per-frame counts over a duration, ended early when the component is destroyed.
	/// </summary>
	public static class CountExtension
	{
		/// <summary>
		/// Emits the elapsed share of time (0 to 1) every frame and completes after emitting 1.
		/// With ignoreTimeScale the count goes on while Time.timeScale is 0.
		/// </summary>
		public static IObservable<float> CountupAsObservable(this Component component, float time, bool ignoreTimeScale = false)
		{
			return Observable.Create<float>(observer =>
			{
				float elapsed = 0f;
				return Observable.EveryUpdate().Subscribe(_ =>
				{
					elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
					if (elapsed < time)
					{
						observer.OnNext(elapsed / time);
					}
					else
					{
						observer.OnNext(1f);
						observer.OnCompleted();
					}
				});
			}).TakeUntilDestroy(component);
		}

		/// <summary>
		/// Emits a value running from from to to over time seconds, ending exactly on to.
		/// </summary>
		public static IObservable<float> NumberCountAsObservable(this Component component, float from, float to, float time)
		{
			return component.CountupAsObservable(time).Select(rate => Mathf.Lerp(from, to, rate));
		}
	}
}
