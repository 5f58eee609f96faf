/*
 * Runs the pending-present page. It loads one page of presents through the shared PresentBoxModel,
 * shows them in a scroll list and lets the player claim one present or every present on the
 * current page. A claim goes to the server, shows a result popup, recomputes the page count from
 * the reduced total and reloads the page. The paging state (page, PageItemMax and pageMax) is kept
 * here and refreshed after every load by LoadPagePresent and UpdateDisp.
 */
using System;
using UnityEngine;
using VELBEVEX.Text;
using UniRx;

namespace Marine.Menu.PresentBox
{
	/// <summary>
	/// プレゼント受け取りメニューの管理クラス
	/// </summary>
	public class PresentBoxPresenter : MonoBehaviour
	{
		[SerializeField] private PresentBoxView view;						// View
		[SerializeField] private PresentBoxButtonPresenter buttonPrefab;		// リスト一つ分のボタンの元となるプレゼント

		// プレゼントボックスの内容を入れる場所
		private PresentModel[] presents;

		// プレゼント情報
		private PresentBoxModel presentBoxModel;

		// リスト生成用
		private ScrollAssistant<PresentBoxButtonPresenter> scroll = new ScrollAssistant<PresentBoxButtonPresenter>();

		// ページは1から
		private int page = 1;

		// 1ページで表示する最大数はサーバから取得する
		private int PageItemMax;

		// 最大のページ数
		private int pageMax = 1;

		/// <summary>
		/// 初期化(オブジェクトのアタッチ時)
		/// </summary>
		public void OnAwake()
		{
			// プレゼントを受け取るボタン動作設定
			view.PageGetButton.Button().OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				// Enable tracks whether the current page has any presents, and LoadPagePresent
				// sets it after each load.
				if(view.PageGetButton.Enable == true)
				{
					// プレゼントのリストからid情報一式を取得
					int num = presents.Length;
					// Only the ids of the presents on the current page are sent, not the whole
					// box.
					long[] ids = new long[num];
					for( int i = 0 ; i < num ; i++)
					{
						int no = i;
						ids[i] = presents[no].PresentId;
					}
					GetPresent(ids);
				}
				else
				{
					// 警告文を表示
					var str = TextManager.Get(VELBEVEX.Text.PresentBox.GetButtonWarningText);
					PopupWindowManager.Error(str);
				}
			});

			// 前のページへ
			view.PageBackButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				MovePage(-1);
			});

			// 次のページへ
			view.PageNextButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				MovePage(1);
			});
		}

		/// <summary>
		/// 初期化(シーン遷移時)
		/// </summary>
		public void OnInitialize(PresentBoxModel model, CompletedDelegate completedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// プレゼント情報を受け取る
			presentBoxModel = model;

			// プレゼントボックスの通信を行う
			LoadPagePresent(()=>
			{
				view.SetWarningText(presentBoxModel.LimitPresentQuantity);

				// 取得した情報をもとに表示する
				CreatePresentList();

				completedEvent();
			},
			() =>
			{
				errorEvent();
			});
		}

		/// <summary>
		/// リストを生成する
		/// </summary>
		private void CreatePresentList()
		{
			var num = presents.Length;

			// メッセージを設置
			this.scroll.Init(this.view.Scroll, this.buttonPrefab, false);
			// メッセージの更新
			this.scroll.Load(num, (item, index) =>
			{
				UpdateItem(item, index, num);
				// The click reads item.Model when it fires, so after a page change the row claims
				// whichever present it was last bound to.
				item.Button.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
				{
					GetPresent(new long[]{item.Model.PresentId});
				});
			});
		}

		/// <summary>
		/// リストを更新する
		/// </summary>
		private void UpdatePresentList()
		{
			var num = presents.Length;

			this.scroll.ForLoop((item, index) =>
			{
				UpdateItem(item, index, num);
			});
		}

		/// <summary>
		/// 一つ分のアイテムを生成する
		/// </summary>
		private void UpdateItem(PresentBoxButtonPresenter item, int index, int num)
		{
			// 余りスペースはスクロールリストに出さない
			bool bItem = index < num;
			item.transform.parent.gameObject.SetActive(bItem);
			// Hidden rows are not rebound and keep their previous model, and the presents checks
			// skip any index beyond the loaded array.
			if(bItem == true && presents != null && index < presents.Length)
			{
				item.Init(presents[index]);
			}
		}

		/// <summary>
		/// ページを動かす
		/// num…ページを増やす/減らす数
		/// </summary>
		private void MovePage(int num)
		{
			// 規定数動かして
			var prev = page;
			page += num;
			// もし数がおかしくなっていれば直す
			page = Mathf.Clamp(page, 1, pageMax);

			// 変化があれば表示も変える
			if (prev != page)
			{
				LoadPagePresent(()=>
				{
					UpdatePresentList();
					UpdateDisp();

					// スクロール位置を初期化
					view.Scroll.normalizedPosition = Vector2.one;
				},
				() =>
				{
					// On a failed load the page number reverts, so later moves start from the page
					// actually shown.
					page = prev;
				});
			}
		}

		/// <summary>
		/// ページ変更用の表示
		/// </summary>
		private void UpdateDisp()
		{
			// 最大ページ数を決め
			int numAll = presentBoxModel.TotalPresentQuantity;
			// This is the same formula as the history page, so 101 presents at 50 per page give
			// 100 / 50 + 1 = 3 pages.
			pageMax = (numAll -1) / PageItemMax + 1;
			// もしズレてたら修正する
			page = Mathf.Clamp(page, 1, pageMax);

			view.SetPageText(page, pageMax);
			view.SetPresentNum(presentBoxModel.TotalPresentQuantity, presentBoxModel.LimitPresentQuantity);
			view.PageBackButton.gameObject.SetActive(page != 1);
			view.PageNextButton.gameObject.SetActive(page != pageMax);
			// もしので0件かどうか表示
			view.SetEmptyText(numAll == 0);
		}

		/// <summary>
		/// プレゼント取得を試みる
		/// </summary>
		private void GetPresent(long[] presentIds)
		{
			presentBoxModel.LoadGetResult(presentIds, () => 
			{
				// リザルトを表示する
				var header = TextManager.Get(VELBEVEX.Text.PresentBox.GetPopupTitle);
				var text = string.Empty;

				// 受け取った数のテキスト
				if (presentBoxModel.ReceiveCount != 0)
				{
					// A newline is added only when text already has content, so a single result
					// line has no leading break.
					if (text != string.Empty) text += "\n";
					text += string.Format(TextManager.Get(VELBEVEX.Text.PresentBox.GetPopupTextGet), presentBoxModel.ReceiveCount);
				}

				// 失敗したときのテキスト
				if (presentBoxModel.FailedCount != 0)
				{
					if (text != string.Empty) text += "\n";
					text += TextManager.Get(VELBEVEX.Text.PresentBox.GetPopupTextFailed);
				}
				OpenPopup(header, text);


				// ページと全体数の調整
				int numAll = presentBoxModel.TotalPresentQuantity;
				// Claiming can shrink the total. With 101 presents at 50 per page, claiming the
				// single item on page 3 leaves 100, so pageMax becomes 2 and page is clamped to 2
				// before the reload.
				pageMax = (numAll -1) / PageItemMax + 1;
				// もしズレてたら修正する
				page = Mathf.Clamp(page, 1, pageMax);

				// プレゼント受け取り成功したのはポップアップに出すので、表示を更新
				LoadPagePresent(()=>
				{
					// Only the rows are rebound here, because UpdateDisp already ran inside
					// LoadPagePresent.
					UpdatePresentList();
				},
				() =>
				{
					// ゲームメニューやシーンから退出
					SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
				});
			},
			() =>
			{
				// サーバーからデータを更新
				LoadPagePresent(()=>
				{
					// ページと全体数の調整
					int numAll = presentBoxModel.TotalPresentQuantity;
					// This path is reached through the claim's error callback. The page is still
					// reloaded and the paging recomputed before the rows are rebound.
					pageMax = (numAll -1) / PageItemMax + 1;
					// もしズレてたら修正する
					page = Mathf.Clamp(page, 1, pageMax);

					UpdatePresentList();
				},
				() =>
				{
					// ゲームメニューやシーンから退出
					SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
				});
			});
		}

		/// <summary>
		/// ポップアップ表示のウィンドウを表示する
		/// </summary>
		private void OpenPopup(string header, string text)
		{
			// ポップアップ表示
			PopupWindowManager.Open(header, text);
		}

		/// <summary>
		/// 引数のページに変更し書き込み
		/// </summary>
		private void LoadPagePresent(Action completedEvent,Action onError)
		{
			// プレゼント一覧を更新
			presentBoxModel.LoadData(page, () =>
			{
				// Every load refreshes the page size, the list and the get-all button state before
				// UpdateDisp runs, since UpdateDisp divides by PageItemMax.
				PageItemMax = presentBoxModel.PresentPageQuantity;
				presents = presentBoxModel.PresentList;
				view.PageGetButton.Enable = presents.Length > 0;

				UpdateDisp();

				completedEvent();
			}, () =>
			{
				onError();
			});
		}
	}
}
