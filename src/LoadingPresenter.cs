/*
 * Drives the loading screen, which shows a carousel of ship pages while it downloads every asset
 * listed in LoadingModel and animates a progress gauge. Pages change by button, by horizontal
 * swipe or on a timer. The isMoving flag lets one slide run at a time, and each finished slide
 * restarts the timer. When every download has finished or failed, input blocking is lifted and a
 * next button appears that fires the model's completion callback.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TextManager = VELBEVEX.Text.TextManager;
using UniRx.Triggers;
using VELBEVEX.AssetBundle;

namespace Marine
{
    public class LoadingPresenter : MonoBehaviour 
	{
		#region SerializeField

		[SerializeField]
		private LoadingView view;

		[SerializeField]
		private LoadingPageData[] pageDatas;

		/// <summary>
		/// Drag distance for a reference screen width of 1334; SetSwipe scales it to the actual
		/// width.
		/// </summary>
		[SerializeField]
		private float swipeLength = 50;

		[SerializeField]
		private float autoTime = 3;

		#endregion

		/// <summary>
		/// Index into pageDatas of the page on screen, kept in 0..Length-1 by wrap-around in
		/// ChangeShipPage.
		/// </summary>
		private int page;
		/// <summary>
		/// True while a slide animation runs; page changes requested meanwhile are dropped.
		/// </summary>
		private bool isMoving;
		/// <summary>
		/// The pending auto-advance timer, disposed and replaced each time a slide finishes.
		/// </summary>
		private IDisposable disposable;

		public void OnInitialize()
		{
			view.Init(pageDatas[0]);

			//ページ処理
			view.ToLeftButton.OnClickAsObservable()
				.Subscribe(_ => ChangeShipPage(true));

			view.ToRightButton.OnClickAsObservable()
				.Subscribe(_ => ChangeShipPage(false));

			SetSwipe();
			disposable = SetAutoScroll();

			// プログレス処理
			view.NextButton.gameObject.SetActive(false);
			SetProgress (() => { 
				// 次へボタンの押下受付
				view.Description.text = "ダウンロードが完了しました";
				view.NextButton.gameObject.SetActive(true);

				// LoadingModel clears its callback after running it, so only the first handled
				// click starts the transition.
				view.NextButton.OnClickAsObservableWithFrame(30).Subscribe(_=>{
					SingletonClass<LoadingModel>.Instance.OnLoadCompleted();
				});
			});
		}

		/// <summary>
		/// プログレスを設定する
		/// </summary>
		public void SetProgress( System.Action onCompleted )
		{
			var targetProgress = 0f;
			var progress = 0f;
			// Each frame the gauge moves 10% of the remaining gap toward the target, e.g. 0, 0.05,
			// 0.095 with a target of 0.5; once the target reaches 1 the stream completes and the
			// gauge is set to full.
			this.UpdateAsObservable ().TakeWhile (_ => targetProgress < 1f).Subscribe (_ => {
				// ゲージを少しずつ加算する
				progress = Mathf.Lerp (progress, targetProgress, 0.1f);
				view.SetLoadingGauge (progress);
			}, ()=>{
				view.SetLoadingGauge (1f);
			});

			// ダウンロード済みの数をカウント
			var loadedCount = 0;
			var max = SingletonClass<LoadingModel>.Instance.LoadingAssetNames.Length;
			// ダウンロードが行われている間はタッチ不能にする
			UIManager.ForceApply (true);
			view.UpdateDownloadCount (loadedCount, max);
			// Each finished asset adds this share to the target, e.g. with 4 assets it steps 0.25,
			// 0.5, 0.75, 1.
			var oneLoadRate = 1f / max;

			// 読み込む画像の分だけ読み込む
			foreach (string name in SingletonClass<LoadingModel>.Instance.LoadingAssetNames) 
			{
				System.Action onLoaded = ()=>{
					targetProgress = (++loadedCount) * oneLoadRate;
					// ダウンロード数を取得
					view.UpdateDownloadCount (loadedCount, max);
					// ゲージが満タンになったら読み込み終了
					if(loadedCount == max){
						// ダウンロードが終了したのでタッチ不能を解除する
						UIManager.ForceApply (false);
						// Set to exactly 1 because the summed shares can fall just short of 1 in
						// floating point, and the gauge stream ends only when the target reaches
						// 1.
						targetProgress = 1f;
						onCompleted();
					}
				};
				// A failed download is logged and counted like a success, so the count still
				// reaches max. Progress values are ignored, and AddTo ties each subscription to
				// this component's lifetime.
				AssetLoader.DownloadAsObservable (name).Subscribe ((p) => { 
				}, (e)=>{
					Debug.LogException (e);
					onLoaded();
				}, onLoaded).AddTo (this);
			}
		}

		/// <summary>
		/// 船ページの変更
		/// </summary>
		/// <param name="isRight"></param>
		private void ChangeShipPage(bool isRight)
		{
			var currentPage = page;
			// isRight true steps back one index, false steps forward; with 3 pages, forward from 2
			// wraps to 0 and back from 0 wraps to 2.
			var nextPage = page + (isRight ? -1 : 1);

			if (isMoving) {
				return;
			}

			isMoving = true;
			page = nextPage;
			if (page < 0) {
				page = pageDatas.Length - 1;
			}
			if (page >= pageDatas.Length) {
				page = 0;
			}

			// The callback runs when the outgoing page has finished sliding; only then are new
			// changes accepted and the auto timer restarted from zero.
			view.SetPageData(pageDatas[page], pageDatas[currentPage], isRight, () => 
				{
					isMoving = false;
					if(disposable != null)
					{
						disposable.Dispose ();
					}
					disposable = SetAutoScroll();
				});
		}

		/// <summary>
		/// 画面のタッチでの切り替え設定
		/// </summary>
		private void SetSwipe()
		{
			/// <summary>
			/// 切り替えるまでのタッチの移動距離
			/// </summary>
			float length;

			/// <summary>
			/// 切り替えを行ったかのフラグ
			/// </summary>
			bool isSwipe = false;

			this.UpdateAsObservable().Where(x=> Input.GetMouseButtonDown(0))
				.Subscribe(x =>
				{
					// Reset on each press; once a swipe fires, later buffers from the same press
					// are filtered out, so one press changes at most one page.
					isSwipe = false;
					// スワイプの移動距離を初期化
					length = 0f;

					// タッチした状態での座標を取得
					var onTouchPosition = this.UpdateAsObservable().Select(pos => Input.mousePosition);
					// タッチ完了の通知を取得
					var onTouchUp = this.UpdateAsObservable().Where(_ => Input.GetMouseButtonUp(0));

					// タッチした状態での座標の移動距離を計算し、切り替えの基準以上移動していたら切り替える
					onTouchPosition
						.Buffer(3)
						.TakeUntil(onTouchUp)
						.Where(_ => !isSwipe)
						.Select(pos => pos.Last() - pos.First())
						.Subscribe(deltaPos =>
						{
							// スワイプで触れた距離を足し算していく
							length += deltaPos.x;
							// 加算した距離が限界に達していたら切り替えを行う
							if (Math.Abs(length) > swipeLength * (Screen.width / 1334f))
							{
								// 加算していた値がマイナスならページをずらす
								if (length < 0)
								{
									// Positions are sampled each frame in groups of 3 and the x
									// change of each group is summed until release. The threshold
									// scales with screen width, e.g. 50 × 667/1334 = 25 pixels on
									// a 667-wide screen; a leftward drag moves forward, like the
									// right button.
									ChangeShipPage(false);
								}
								else
								{
									ChangeShipPage(true);
								}
								// 切り替えを行ったフラグを立てる
								isSwipe = true;
								// スワイプを完了
								length = 0f;
							}
						});
				});
		}

		/// <summary>
		/// 自動でページを捲る動作を登録する処理
		/// </summary>
		/// <returns></returns>
		private IDisposable SetAutoScroll()
		{
			// 一定時間経過後にページの切り替えを行う
			return this.DelayTime(autoTime)
				.Subscribe(_ => ChangeShipPage(false));
		}
	}
}
