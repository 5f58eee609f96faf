/*
 * Builds the paged ship list from CollectionModel and turns pages by button or by horizontal
 * swipe. OnAwake wires the page buttons. OnInitialize loads the data, then sets the header,
 * creates the icons, updates the page controls, resets icon display, hooks the drag events and
 * signals completion. Turning a page asks CollectionModel to move, then rebuilds the icons and
 * page controls in its callback. Tapping or long-pressing an icon stores that ship as selected and
 * switches to the detail scene.
 */
namespace Marine.Menu.Collection.ShipList
{
	using VELBEVEX.Text;
	using UniRx;
	using UnityEngine;

	/// <summary>
	/// コレクションメニューの艦船一覧を管理するクラス
	/// </summary>
	public class CollectionShipListPresenter : MonoBehaviour 
	{
		[SerializeField]
		private CollectionShipListView view;
		[SerializeField]
		private ShipIconMiddle itemPrefab;
		[SerializeField]
		private EventDispatcher eventTrigger;

		// スクロール判定に必要なスワイプ幅
		private const float ScrollWidth = 150f;

		private bool dragging = false;
		private Vector2 beginPos = Vector2.zero;

		private ScrollAssistant<ShipIconMiddle> scroll = new ScrollAssistant<ShipIconMiddle>();

		public void OnAwake()
		{
			// 右ページボタン押下
			this.view.RightPageButton
				.OnClickAsObservableWithTime()
				.Subscribe(x => this.NextPageChange());
			
			// 左ページボタン押下
			this.view.LeftPageButton
				.OnClickAsObservableWithTime()
				.Subscribe(x => this.PreviousPageChange());
		}

        public void OnInitialize(CompletedDelegate completedEvent)
		{
			// リスト読み込み
			this.LoadList(() =>
			{
				// ヘッダーラベル設定
				this.view.SetHeaderLabel();

				// リストインスタンス生成
				this.CreateItem();

				// ページボタンの設定
				this.SetPageButton();

				// アイコン情報をリセットする
				this.ResetItemDisp();

				// Drag handlers are attached only once the list exists, so a swipe cannot turn a
				// page before the first load.
				this.eventTrigger.StartDrag = this.OnBeginDrag;
				this.eventTrigger.EndDrag = this.OnEndDrag;
				completedEvent();
			});
		}

		public void OnBeginDrag()
		{
			if (this.dragging)
			{
				return;
			}

			// 入力不可ならスワイプによるページ送りは出来ないようにしておく
			if (!UIManager.IsApply)
			{
				return;
			}

			// スワイプ開始時の座標を記録
			this.beginPos = Input.mousePosition;
			this.dragging = true;
		}

		public void OnEndDrag()
		{
			if (!this.dragging)
			{
				return;
			}

			// The flag is cleared before the input check, so a blocked release does not leave
			// dragging stuck on.
			this.dragging = false;

			if (!UIManager.IsApply)
			{
				return;
			}
			// ドラッグの変化量を取得
			var x = Input.mousePosition.x - this.beginPos.x;
			var y = Input.mousePosition.y - this.beginPos.y;

			// 横方向より縦方向への変化が大きかった場合は横スクロールさせない
			if (Mathf.Abs(y) >= Mathf.Abs(x))
			{
				return;
			}

			// XYで移動量を測りスワイプ判定を行う
			// ドラッグの移動量に応じて、スクロールする
			if (x < -ScrollWidth)
			{
				this.NextPageChange();
			}
			else if (x > ScrollWidth)
			{
				this.PreviousPageChange();
			}
		}

		/// <summary>
		/// リスト情報読み込み
		/// </summary>
		private void LoadList(System.Action completeEvent)
		{
			CollectionModel.Instance.LoadShipModel(completeEvent);
		}

		/// <summary>
		/// リストインスタンス生成
		/// </summary>
		public void CreateItem()
		{
			// Only the current page's ships are listed; an empty page shows the none text and
			// hides the header frame.
			var list = CollectionModel.Instance.GetShipModelInPage();
			var listCount = list.Count;

			this.view.SetNoneText(listCount == 0);
			this.view.HeaderLabelFrame.SetActive(!(listCount == 0));

			// アイテム生成
			this.scroll.Init(this.view.Scroll, this.itemPrefab);
			this.scroll.Load(listCount, (item, index) =>
			{
				var model = list[index];

				// 艦情報をセットする
				item.Init(new ShipModel(model), IconMiddleBase.DetailButtonMode.None);
				// Enable state and the ownership mark both follow whether the player owns the
				// ship.
				item.SetEnable(model.IsPossession);
				item.SetPossession(model.IsPossession);

				// 登録タップイベント設定
				item.SetObserver(() =>
				{
					CollectionModel.Instance.SetSelectShipModel(model);
					MenuManager.Instance.ChangeScene("CollectionShipDetail");
				});

				// 長押しイベント設定
				item.SetLongPressObserver(() =>
				{
					CollectionModel.Instance.SetSelectShipModel(model);
					MenuManager.Instance.ChangeScene("CollectionShipDetail");
				});
			});
		}

		/// <summary>
		/// リスト上アイコン表示情報をリセット
		/// </summary>
		public void ResetItemDisp()
		{
			// Runs only in OnInitialize after CreateItem, so it enables every icon on the first
			// page whatever its ownership.
			this.scroll.ForLoop((item, index) =>
			{
				// フォーカスを一旦全て外す
				item.SetFocus(false);

				// 艦画像を全表示にする
				item.SetEnable(true);
			});
		}

		/// <summary>
		/// ページの掛け合わせを設定
		/// </summary>
		public void SetPageButton()
		{
			this.view.SetPageNumber(CollectionModel.Instance.SelectShipPage, CollectionModel.Instance.TotalShipPage);
			this.view.RightPageButton.gameObject.SetActive(CollectionModel.Instance.IsShowShipPageRightButton);
			this.view.LeftPageButton.gameObject.SetActive(CollectionModel.Instance.IsShowShipPageLeftButton);
		}

		/// <summary>
		/// ページの描画を右側に切り替え
		/// </summary>
		private void NextPageChange()
		{
			// ページ送りボタンが表示されてないなら処理しない
			if (!CollectionModel.Instance.IsShowShipPageRightButton)
			{
				return;
			}

			CollectionModel.Instance.NextShipPage(() =>
			{
				this.CreateItem();
				this.SetPageButton();
			});
		}

		/// <summary>
		/// ページの描画を左側に切り替え
		/// </summary>
		private void PreviousPageChange()
		{
			// ページ戻しボタンが表示されてないなら表示しない
			if (!CollectionModel.Instance.IsShowShipPageLeftButton)
			{
				return;
			}

			CollectionModel.Instance.PreviousShipPage(() =>
			{
				this.CreateItem();
				this.SetPageButton();
			});
		}

		private string GetHeaderTitle()
		{
			return string.Empty;
		}
	}
}
