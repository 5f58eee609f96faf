/*
 * Relays Unity animation events to subscribers: OnAnimationEvent pushes each key into one Subject,
 * and OnAnimationEventAsObservable hands out that same Subject as an observable.
 */
using UnityEngine;
using UniRx;

namespace Marine
{
	/// <summary>
	/// アニメーションイベントをSubjectを通じて通知するクラス(非同期でイベントを受け取りたいため)
	/// </summary>
	public class AnimationEventObserver : MonoBehaviour
	{

		private Subject<string> subject = new Subject<string>();

		public System.IObservable<string> OnAnimationEventAsObservable()
		{
			return subject;
		}

		/// <summary>
		/// アニメーションイベントハンドラ
		/// </summary>
		/// <param name="key">キー</param>
		protected void OnAnimationEvent(string key)
		{
			subject.OnNext(key);
		}

	}
}
