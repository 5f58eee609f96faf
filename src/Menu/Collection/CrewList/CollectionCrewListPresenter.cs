/*
 * Shows a paged grid of crew icons for the collection, turning pages with buttons or a horizontal
 * drag. Crew data, paging state and the selected crew all live in CollectionModel. OnAwake hooks
 * up the page buttons, and OnInitialize loads the list and builds the first page. Each page change
 * asks the model for the new page, then rebuilds the items and the page buttons. Tapping or
 * long-pressing an icon stores that crew in the model and switches to the detail scene.
 */
using VELBEVEX.Text;
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Collection.CrewList
{
	public class CollectionCrewListPresenter : MonoBehaviour
	{
		//ビュークラス
		[SerializeField]
		CollectionCrewListView view = null;
		//スクロールアイテムプレハブ
		[SerializeField]
		CrewIconMiddle itemPrefab = null;

		//ドラッグイベント用トリガー
		[SerializeField]
		EventDispatcher eventTrigger = null;

		//スクロールに必要な横ピクセル量
		const float ScrollWidth = 150f;

		//ドラッグ開始位置
		Vector2 beginPos = Vector2.zero;

		//ドラッグ判定
		bool dragging = false;

		/// <summary>
		/// Reused for every page; CreateItem calls Init and Load again each time.
		/// </summary>
		ScrollAssistant<CrewIconMiddle> scroll = new ScrollAssistant<CrewIconMiddle>();

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void OnAwake()
		{
			//ページ移動処理
			view.RightPageButton.OnClickAsObservableWithTime(0.5f).Subscribe(x => NextPageChange());
			// Both buttons go through the same guarded methods as the drag, so a press past either
			// end does nothing.
			view.LeftPageButton.OnClickAsObservableWithTime(0.5f).Subscribe(x => PreviousPageChange());
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void OnInitialize(CompletedDelegate completedEvent)
		{
			// Everything runs only after the model has loaded, including registering the drag
			// handlers, so no drag can turn a page before data exists.
			LoadList(()=>
			{
				view.SetHeaderLabel();
				CreateItem();
				SetPageButton();
				ResetItemDisp();

				//個体のドラッグイベントに登録
				eventTrigger.StartDrag = OnBeginDrag;
				eventTrigger.EndDrag = OnEndDrag;
				completedEvent();
			});
		}

		/// <summary>
		/// ドラッグ開始イベント
		/// </summary>
		public void OnBeginDrag()
		{
			// Ignores a second begin while a drag is in progress, and any drag while
			// UIManager.IsApply is false.
			if (dragging) return;

			//タップ可能判定
			if (!UIManager.IsApply) return;

			//左右移動でページめくりたいので保存座標を変える
			beginPos = Input.mousePosition;
			//ドラッグ判定
			dragging = true;


		}

		/// <summary>
		/// ドラッグ終了イベント
		/// </summary>
		public void OnEndDrag()
		{
			dragging = false;

			//タップ可能判定
			if (!UIManager.IsApply) return;


			// Only the start and end positions count; the path in between is ignored.
			var mx = Input.mousePosition.x - beginPos.x;
			var my = Input.mousePosition.y - beginPos.y;

			//スクロールの動きじゃない場合
			if (Mathf.Abs(my) >= Mathf.Abs(mx))
			{
				return;
			}
			
			// A leftward drag turns to the next page. For example, mx = -200 with my = 50 goes to
			// the next page, while mx = -100 does nothing because it is under the 150-pixel
			// threshold.
			if(mx < -ScrollWidth)
			{
				NextPageChange();
			}
			else if(mx > ScrollWidth)
			{
				PreviousPageChange();
			}
		}

		/// <summary>
		/// DBより一覧を取得
		/// </summary>
		/// <param name="completeEvent"></param>
		public void LoadList(Action completeEvent)
		{
			SingletonClass<CollectionModel>.Instance.LoadCrewModel(completeEvent);
		}

		/// <summary>
		/// アイテムを生成する
		/// </summary>
		public void CreateItem()
		{
			// Holds only the current page's crews, not the whole collection.
			var virtualCrewModelList = SingletonClass<CollectionModel>.Instance.GetCrewModelInPage();
			var len = virtualCrewModelList.Count;

			//リストの中身がないならテキストを表示する
			view.SetNoneText(len == 0);

			//仮リストが無い場合「コンプ」テキストを非表示にする
			view.HeaderLabelFrame.SetActive(!(len == 0));

			scroll.Init(view.Scroll, itemPrefab);
			scroll.Load(len, (CrewIconMiddle item, int index) =>
			 {
				 // Copies index into a local captured by the callbacks below, which read the list
				 // again when they run.
				 var i = index;
				 var model = virtualCrewModelList[i];
				 item.Init(new CrewModel(model), IconMiddleBase.DetailButtonMode.None);
				 // Greyed by ownership here; on initialize, ResetItemDisp runs afterwards and
				 // calls SetEnable(true) on each item, while page changes do not call it.
				 item.SetEnable(model.IsPossession);
				 item.SetPossession(model.IsPossession);
				 // A tap and a long press do the same thing: they select the crew and open the
				 // detail scene.
				 item.SetObserver(() =>
 				 {
					 SingletonClass<CollectionModel>.Instance.SetSelectCrewModel(virtualCrewModelList[i]);
					 SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("CollectionCrewDetail");
				 });

				 item.SetLongPressObserver(() =>
				 {
					 SingletonClass<CollectionModel>.Instance.SetSelectCrewModel(virtualCrewModelList[i]);
					 SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("CollectionCrewDetail");
				 });
			});
		}

		/// <summary>
		/// アイテム見た目のリセット
		/// </summary>
		public void ResetItemDisp()
		{
			scroll.ForLoop((item, index) =>
			{
				item.SetFocus(false);
				item.SetEnable(true);
			});
		}

		/// <summary>
		/// ページ送り、戻し処理
		/// </summary>
		public void SetPageButton()
		{
			// Shows the page counter and shows each arrow only if the model allows moving in that
			// direction.
			view.SetPageNumber(SingletonClass<CollectionModel>.Instance.SelectCrewPage, SingletonClass<CollectionModel>.Instance.TotalCrewPage);
			view.RightPageButton.gameObject.SetActive(SingletonClass<CollectionModel>.Instance.IsShowCrewPageRightButton);
			view.LeftPageButton.gameObject.SetActive(SingletonClass<CollectionModel>.Instance.IsShowCrewPageLeftButton);
		}

		/// <summary>
		/// 次のページに変更する
		/// </summary>
		void NextPageChange()
		{
			// Uses the same flag as the right button's visibility, so a drag past the last page is
			// ignored.
			if (!SingletonClass<CollectionModel>.Instance.IsShowCrewPageRightButton) return;

			// The page change completes asynchronously, and the items and buttons are rebuilt only
			// in the callback.
			SingletonClass<CollectionModel>.Instance.NextCrewPage(() =>
			{
				CreateItem();
				SetPageButton();
			});
		}

		/// <summary>
		/// 前のページに変更する
		/// </summary>
		void PreviousPageChange()
		{
			if (!SingletonClass<CollectionModel>.Instance.IsShowCrewPageLeftButton) return;

			SingletonClass<CollectionModel>.Instance.PreviousCrewPage(() =>
			{
				CreateItem();
				SetPageButton();
			});
		}

		string GetHeaderTitle()
		{
			return string.Empty;
		}

	}
}
