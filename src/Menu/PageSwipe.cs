/*
 * Flips a single movable page about its Y axis to move between a previous and a next page. A flip
 * is triggered either by the right and left buttons or by a horizontal mouse swipe measured
 * between OnBeginDrag and OnEndDrag. The owner calls OnInitialize first, sets which directions
 * exist with SetPageSwipe, and brackets loading of neighbouring page content with OnStartPrepare
 * and OnFinishPrepare. Swipes are ignored until that loading has finished and no flip is running.
 * The callbacks run in order: next or previous before the flip, the middle callback at the halfway
 * point, and the end callback passed to OnInitialize after it completes.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// ページ切り替え時の処理
	/// </summary>
	public class PageSwipe : MonoBehaviour
	{
		/// <summary>
		/// 回転させるページ
		/// </summary>
		[SerializeField]
		private RectTransform movablePage;

		/// <summary>
		/// ページ切り替わる秒数
		/// </summary>
		[SerializeField]
		private float animSpeed;

		/// <summary>
		/// ページ回転前半のイージング
		/// </summary>
		[SerializeField]
		private Ease inAnim;

		/// <summary>
		/// ページ回転後半のイージング
		/// </summary>
		[SerializeField]
		private Ease outAnim;

		/// <summary>
		/// ひとつ前のページ
		/// </summary>
		[SerializeField]
		private RectTransform prevPage;

		/// <summary>
		/// ひとつあとのページ
		/// </summary>
		[SerializeField]
		private RectTransform nextPage;

		/// <summary>
		/// ページのスケール調整
		/// </summary>
		[SerializeField]
		private float pageScale;

		/// <summary>
		/// 次ページボタン
		/// </summary>
		[SerializeField]
		private Button rightButton;

		/// <summary>
		/// 前ページボタン
		/// </summary>
		[SerializeField]
		private Button leftButton;

		/// <summary>
		/// ページ切り替えと判定するスワイプ距離
		/// </summary>
		[SerializeField]
		private float scrollDist = 150;

		/// <summary>
		/// スワイプ開始時のマウス位置
		/// </summary>
		private Vector2 beginPos = Vector2.zero;

		/// <summary>
		/// 裏ページの入れ替えのためのアニメーション（中身は1枚のシーケンス）
		/// </summary>
		private Sequence pageAnim;

		/// <summary>
		/// ドラッグしているかどうか
		/// </summary>
		private bool dragging;

		/// <summary>
		/// 近くのページを読み込んでいるかどうか
		/// </summary>
		private bool isLoadNearlyPage;

		/// <summary>
		/// 次ページ・前ページの読み込みが完了しているかどうか
		/// </summary>
		public bool IsPageSwitch
		{
			get
			{
				// False from OnStartPrepare until OnFinishPrepare, and also while pageAnim is
				// playing; OnEndDrag checks this, but the button handlers do not.
				return isLoadNearlyPage && (pageAnim == null || !pageAnim.IsPlaying());
			}
		}

		/// <summary>
		/// スワイプ先のページが存在するかどうか
		/// </summary>
		private bool isNextPage;

		/// <summary>
		/// スワイプ先のページが存在するかどうか
		/// </summary>
		private bool isPrevPage;

		/// <summary>
		/// 初期化
		/// </summary>
		public void OnInitialize(Action onEndAnim)
		{
			// 次ページへの遷移
			rightButton.OnClickAsObservableWithTime(0.5f).Subscribe(c =>
			{
				// Presses are dropped when SetPageSwipe reported no next page; otherwise the next
				// callback runs before the flip, even if NextPageAnimation then returns because a
				// flip is already playing.
				if (!isNextPage) return;

				if (this.nextCallback != null)
				{
					this.nextCallback();
				}

				NextPageAnimation();
			});

			// 前ページへの遷移
			leftButton.OnClickAsObservableWithTime(0.5f).Subscribe(c =>
			{
				if (!isPrevPage) return;

				if (this.previousCallback != null)
				{
					this.previousCallback();
				}
				PreviousPageAnimation();
			});

			this.onEndAnim = onEndAnim;
		}

		/// <summary>
		/// ページ入れ替え時にモデルデータの更新などを行う
		/// </summary>
		private Action onEndAnim;

		/// <summary>
		/// 画像切替時ページ内容初期化処理セッター
		/// </summary>
		private Action onMiddleCallback;

		/// <summary>
		/// 実行したい処理のコールバック登録する
		/// </summary>
		/// <param name="callback">ページ切り替えの途中で実行する処理</param>
		public void SetMiddleCallback(Action callback)
		{
			this.onMiddleCallback = callback;
		}

		/// <summary>
		/// 次ページボタンを押した時に実行する処理
		/// </summary>
		private Action nextCallback;

		/// <summary>
		/// 実行したい処理のコールバック登録する
		/// </summary>
		/// <param name="callback">次ページボタンを押した時の処理</param>
		public void SetNextCallback(Action callback)
		{
			this.nextCallback = callback;
		}

		/// <summary>
		/// 前ページボタンを押した時に実行する処理
		/// </summary>
		private Action previousCallback;

		/// <summary>
		/// 実行したい処理のコールバック登録する
		/// </summary>
		/// <param name="callback">前ページボタンを押した時の処理</param>
		public void SetPreviousCallback(Action callback)
		{
			this.previousCallback = callback;
		}

		/// <summary>
		/// スワイプ用ページの読み込みを開始する
		/// </summary>
		public void OnStartPrepare()
		{
			// Blocks swipes through IsPageSwitch until OnFinishPrepare is called.
			this.isLoadNearlyPage = false;
		}

		/// <summary>
		/// スワイプ用ページの読み込みが完了した
		/// </summary>
		public void OnFinishPrepare()
		{
			this.isLoadNearlyPage = true;
		}

		/// <summary>
		/// 次ページ・前ページの有無を設定する
		/// </summary>
		/// <param name="next">次ページが存在するかどうか</param>
		/// <param name="prev">前ページが存在するかどうか</param>
		public void SetPageSwipe(bool next, bool prev)
		{
			// A button is hidden when its direction is unavailable, and the same flags also gate
			// swipes in OnEndDrag.
			this.isNextPage = next;
			this.isPrevPage = prev;
			this.rightButton.gameObject.SetActive(this.isNextPage);
			this.leftButton.gameObject.SetActive(this.isPrevPage);
		}

		/// <summary>
		/// ドラッグ処理
		/// </summary>
		public void OnBeginDrag()
		{
			// Repeated begin-drag calls are ignored, so beginPos keeps the position where the
			// current drag started.
			if (dragging) return;
			// ドラッグ開始時のマウスの位置を記録
			beginPos = Input.mousePosition;
			dragging = true;
		}

		/// <summary>
		/// ドラッグ終了時の処理
		/// </summary>
		public void OnEndDrag()
		{
			// dragging is cleared before the IsPageSwitch check, so a rejected swipe still ends
			// the drag.
			dragging = false;
			if(!IsPageSwitch){
				return;
			}
			// マウスがどのぐらい動いたか
			float moveX = Input.mousePosition.x - beginPos.x;
			// A swipe counts only when horizontal movement exceeds vertical movement and also
			// passes scrollDist; with scrollDist 150, moveX -200 and moveY 40 goes to the next
			// page, while moveX -120, or moveY 250, does nothing.
			float moveY = Input.mousePosition.y - beginPos.y;

			//タテスワイプ以上の動きなら何もしない
			if(Mathf.Abs(moveY) >= Mathf.Abs(moveX))
			{
				return;
			}

			// マウスが指定分以上左に移動したら
			if (moveX < -scrollDist)
			{
				// ページ移動可能であればページを移動する
				if (!isNextPage) return;

				if (this.nextCallback != null)
				{
					this.nextCallback();
				}
				NextPageAnimation();
			}
			// マウスが指定分以上右に移動したら
			else if (moveX > scrollDist)
			{
				// Moving right by more than scrollDist goes back one page, gated by isPrevPage.
				if (!isPrevPage) return;

				if (this.previousCallback != null)
				{
					this.previousCallback();
				}
				PreviousPageAnimation();
			}
		}

		/// <summary>
		/// 次ページの裏面をセットし、表面をひっくり返す
		/// </summary>
		private void NextPageAnimation()
		{
			// A flip already in progress is never restarted or queued; the request is dropped.
			if (pageAnim != null && pageAnim.IsPlaying())
			{
				return;
			}

			pageAnim.Kill();
			pageAnim = DOTween.Sequence();
			// At start the previous page is moved to the front and the movable page is reset to 0
			// degrees, so each forward flip begins from the same pose.
			pageAnim.OnStart(() =>
			{
				prevPage.SetAsLastSibling();
				movablePage.localRotation = Quaternion.Euler(Vector3.zero);
			});

			// Each half takes animSpeed / 2 seconds, so animSpeed 0.6 gives two 0.3 second
			// rotations; this first half turns the page edge-on at 90 degrees with the inAnim
			// easing.
			pageAnim.Append(movablePage.DOLocalRotate(new Vector3(0f, 90f, 0f), animSpeed / 2, RotateMode.Fast).SetEase(inAnim));
			// At the edge-on point the next page is moved to the front and onMiddleCallback runs,
			// so content can change while the movable page is not seen face-on.
			pageAnim.AppendCallback(() =>
			{
				nextPage.SetAsLastSibling();
				
				if (onMiddleCallback != null)
				{
					onMiddleCallback();
				}
			});
			pageAnim.Append(movablePage.DOLocalRotate(new Vector3(0f, 180f, 0f), animSpeed / 2, RotateMode.Fast).SetEase(outAnim));
			// On completion the sibling order and rotation return to the starting pose, then
			// onEndAnim lets the owner update its model data.
			pageAnim.OnComplete(() =>
			{
				prevPage.SetAsLastSibling();
				movablePage.localRotation = Quaternion.Euler(Vector3.zero);

				if (this.onEndAnim != null)
				{
					this.onEndAnim();
				}
			});

			pageAnim.Play();
		}

		/// <summary>
		/// 前ページの表面をセットし、表面をひっくり返す
		/// </summary>
		private void PreviousPageAnimation()
		{
			if (pageAnim != null && pageAnim.IsPlaying())
			{
				return;
			}

			pageAnim = DOTween.Sequence();
			// The backward flip starts from the reverse pose, with the next page in front and the
			// movable page turned to 180 degrees.
			pageAnim.OnStart(() =>
			{
				nextPage.SetAsLastSibling();
				movablePage.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			});
			pageAnim.Append(movablePage.DOLocalRotate(new Vector3(0f, 90f, 0f), animSpeed / 2, RotateMode.Fast).SetEase(inAnim));
			// At 90 degrees the previous page is moved to the front and the middle callback runs,
			// then the second half rotates back to 0.
			pageAnim.AppendCallback(() =>
			{
				prevPage.SetAsLastSibling();
				if (onMiddleCallback != null)
				{
					onMiddleCallback();
				}
			});
			pageAnim.Append(movablePage.DOLocalRotate(new Vector3(0f, 0f, 0f), animSpeed / 2, RotateMode.Fast).SetEase(outAnim));
			// Ends in the same pose as NextPageAnimation, so either flip can follow the other.
			pageAnim.OnComplete(() =>
			{
				prevPage.SetAsLastSibling();
				movablePage.localRotation = Quaternion.Euler(Vector3.zero);
				if (this.onEndAnim != null)
				{
					this.onEndAnim();
				}
			});

			pageAnim.Play();
		}
	}
}
