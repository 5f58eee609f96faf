/*
 * Waits for the Animator to initialize, then registers the end callback and plays the state named
 * after the given HeaderAnimeType value.
 */
using UnityEngine;

using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Enhance
{
	/// <summary>
	/// エフェクト用を動かすクラス
	/// </summary>
	public class EnhanceHeaderAnime : MonoBehaviour
	{
		[SerializeField]
		private Animator animator;

		/// <summary>ヘッダーのエフェクトアニメ切替</summary>
		public void PlayAnimation(HeaderAnimeType animeType, CompletedDelegate completedEvent = null)
		{
			//ロードが完了してから再生
			this.UpdateAsObservable().Where(_ => animator.isInitialized).Take(1).Subscribe(_ =>
			{
				//終了時のイベント登録
				animator.EndAsObservable(null, 0).Subscribe((info) =>
				{
					// Invoked when the Animator reports a state end on layer 0; the callback is
					// optional.
					if (completedEvent != null) { completedEvent(); };
				});
				
				animator.Play(animeType.ToString());
			});
		}
	}
}
