/*
 * Shows a paged set of manual images in a horizontally scrolling strip, with previous and next
 * buttons, swipe input and a row of page markers. Init stores the model, builds one RawImage per
 * image and one marker per page by cloning the serialized templates, then wires the buttons and
 * swipe handling. Each page move, from a button or a swipe, calls ChangePage to update the current
 * index, button visibility and marker, then RequestScroll to tween the strip by one image width
 * plus spacing. Both check the shared isMove flag, which stays set while a tween runs, so input
 * during a scroll is dropped. Closing waits for the model's LoadCompleted callback before calling
 * onClose.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;

namespace Marine
{
	// マニュアルポップアップ 
	public class ManualPopup : PopupPresenterBase
	{
		[SerializeField] private float imageSpacing;		// スクロール移動量
		[SerializeField] private float scrollTime;			// スクロール時間
		[SerializeField] private Button prevButton;			// 前ボタン
		[SerializeField] private Button nextButton;			// 次ボタン
		[SerializeField] private Button closeButton;		// 閉じるボタン
		[SerializeField] private GameObject pageArea;		// ページエリア
		[SerializeField] private GameObject page;			// ページ
		[SerializeField] private Transform scroll;			// スクロール
		[SerializeField] private RawImage image;			// 画像
		/// <summary>
		/// Base drag distance for a swipe; SetSwipe scales it by Screen.width/1334, so 80 gives 80
		/// at width 1334 and 40 at width 667.
		/// </summary>
		[SerializeField] private float swipeLength = 80;	// スワイプ誤認定防止用の移動距離
		private ManualModel model;			// データ
		/// <summary>
		/// Zero-based page index; ExistPrev and ExistNext are derived from it and model.PageCount.
		/// </summary>
		private int current;				// 現在のページ
		/// <summary>
		/// Stays null when there are no images or PageCount is below 2, and UpdatePageDisp then
		/// returns at once.
		/// </summary>
		private GameObject[] pages;			// ページデータ
		/// <summary>
		/// True from the start of a scroll tween until its OnComplete runs.
		/// </summary>
		private bool isMove;				// 移動中か

		private bool ExistPrev { get { return current > 0; } }					// 前が存在するか
		/// <summary>
		/// With PageCount 3, a next page exists only while current is 0 or 1.
		/// </summary>
		private bool ExistNext { get { return current < model.PageCount-1; } }	// 次が存在するか

		// モデルを渡して初期化する
		public void Init(ManualModel model, Action onClose)
		{
			SetBackButtonDisable(true);

			this.model = model;
			InitDisp(this.model);

			// 閉じるボタン
			closeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
				this.model.LoadCompleted(() => onClose());
			});


			// 前ボタン
			prevButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
				// The previous button is shown only while ExistPrev holds, so this does not go
				// below page 0.
				ChangePage(current-1);
				RequestScroll(false);
			});

			SetSwipe();

			// 次ボタン
			nextButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
				ChangePage(current+1);
				RequestScroll(true);
			});

			// 表示非表示
			prevButton.gameObject.SetActive(ExistPrev);
			// With PageCount 1 both buttons start hidden and only the close button remains.
			nextButton.gameObject.SetActive(ExistNext);
		}

		// ページを変える
		private void ChangePage(int page)
		{
			// 動いている間はさわれないように
			if (isMove) return;
			// No range check here; callers rely on ExistPrev, ExistNext or button visibility.
			current = page;

			// 表示非表示
			prevButton.gameObject.SetActive(ExistPrev);
			nextButton.gameObject.SetActive(ExistNext);

			UpdatePageDisp(page);
		}

		// 画面表示を初期化
		private void InitDisp(ManualModel model)
		{
			// データがなかったら非表示にして終わり
			if (model.Images.Length == 0)
			{
				// With no images no markers are built either, so pages stays null.
				image.gameObject.SetActive(false);
				return;
			}

			// 1枚目
			image.texture = model.Images[0];

			// 2枚目以降
			for (int i=1; i<model.Images.Length; i++)
			{
				// Each clone goes under the template's parent with instantiateInWorldSpace false,
				// so its local transform is copied from the template.
				RawImage img = Instantiate(image, image.transform.parent, false);
				img.texture = model.Images[i];
			}

			// Marker count follows PageCount, which the model holds apart from Images.Length.
			if (model.PageCount < 2)
			{
				// 閉じるボタンしか使わないときはページエリア一式を非表示
				page.SetActive(false);
			}
			else
			{
				// ページ
				pages = new GameObject[model.PageCount];
				pages[0] = page;
				for (int i=1; i<model.PageCount; i++)
				{
					pages[i] = Instantiate(page, page.transform.parent, false).gameObject;
				}

				// ページの表示を初期化
				UpdatePageDisp(0);
			}
		}

		// ページの現在地表示を更新
		private void UpdatePageDisp(int page)
		{
			// ページがなかったら
			if (pages == null)
			{
				return;
			}

			// いったん全部消して
			for (int i=0; i<pages.Length; i++)
			{
				// The first child of each marker is its current-page indicator; all are turned off
				// and then only the chosen one is turned on.
				pages[i].transform.GetChild(0).gameObject.SetActive(false);
			}

			// 指定場所だけ出す
			pages[page].transform.GetChild(0).gameObject.SetActive(true);
		}

		// 指定ぶんだけスクロールさせる
		private void RequestScroll(bool bNext)
		{
			// 動いている間はスクロールしない
			if (isMove) return;

			RectTransform rectTransform = image.GetComponent<RectTransform>();
			// One step is the image width plus spacing; width 600 and spacing 40 moves the strip
			// 640 left for next and 640 right for previous.
			float iAdd = rectTransform.sizeDelta.x+imageSpacing;

			// 現在位置を記憶
			float posX = scroll.transform.localPosition.x;

			// 移動後の位置
			float moveX = posX + (bNext ? -iAdd : iAdd);

			// Set before the tween starts so that any request within scrollTime returns early.
			isMove = true;
			scroll
				.DOLocalMoveX(moveX, scrollTime)
				.OnComplete(()=>
				{
					isMove = false;
				});
		}

		/// <summary>
		/// スワイプで画像送りが出来る様にする
		/// </summary>
		private void SetSwipe()
		{
			// These locals are captured by the press handler and shared by every press.
			float length;
			bool isSwipe = false;

			this.UpdateAsObservable()
				.Where(x => Input.GetMouseButtonDown(0))
				.Subscribe(x =>
				{
					// Reset on each press so a new drag starts from zero.
					isSwipe = false;
					length = 0;

					//毎フレームの位置情報
					var nowPosition = this.UpdateAsObservable()
						.Select(pos => Input.mousePosition);

					// A release ends the per-press subscription through TakeUntil.
					var finishTrigger = this.UpdateAsObservable()
						.Where(_ => Input.GetMouseButtonUp(0));

					//スワイプの移動距離を購読
					nowPosition
						.Buffer(3)
						.TakeUntil(finishTrigger)
						.Where(_ => isSwipe == false)
						.Select(pos => pos.Last() - pos.First())
						.Subscribe(deltaPos =>
						{
							// Positions come in groups of three frames, and the x change from the
							// first to the third is added to the running length.
							length += deltaPos.x;

							// Only the accumulated horizontal distance counts, in either
							// direction, against the screen-scaled threshold.
							if (Math.Abs(length) > swipeLength * (Screen.width/(float)1334))
							{
								// A leftward drag goes to the next page, matching a next scroll
								// that moves the strip left.
								if (length < 0)
								{
									if (ExistNext)
									{
										ChangePage(current+1);
										RequestScroll(true);
									}
								}
								else
								{
									if (ExistPrev)
									{
										ChangePage(current-1);
										RequestScroll(false);
									}
								}
								// Blocks further deltas until the next press, so one drag changes
								// at most one page.
								isSwipe = true;
								length = 0;

							}
						});
				});
			}
		}
}
