/*
 * Once the Animator is initialized, plays the state named after the RightLayerAnimeType value and
 * calls the optional callback when a state on layer 0 ends.
 */
using UnityEngine;

using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Enhance
{
	/// <summary>
	/// 装備スロット選択時の右レイヤーアニメ制御
	/// </summary>
	public class RightLayerAnime : MonoBehaviour
	{

		[SerializeField]
		private Animator animator;

		/// <summary>アニメーションを再生する</summary>
		public void PlayAnimation(RightLayerAnimeType animeType, CompletedDelegate completedEvent = null)
		{
			//ロードが完了してから再生
			this.UpdateAsObservable().Where(_ => animator.isInitialized).Take(1).Subscribe(_ =>
			{
				//終了時のイベント登録
				animator.EndAsObservable(null, 0).Subscribe((info) =>
				{
					if (completedEvent != null) { completedEvent(); };
				});
				// The state name is the enum member's name, so Animator states must use the same
				// names.
				animator.Play(animeType.ToString());

			});
	    }
    }
}
