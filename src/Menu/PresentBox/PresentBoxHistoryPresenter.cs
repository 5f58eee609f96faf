/*
 * Pages through the received-present history. OnAwake wires the back and next buttons once.
 * OnInitialize stores the shared PresentBoxModel, loads the current page and then builds the
 * scroll list. Each page change reloads through the model, rebinds the existing rows and
 * recomputes the page count from the history total, and a failed load steps back out of the menu.
 */
using System;
using UnityEngine;
using UniRx;
using VELBEVEX.Text;

namespace Marine.Menu.PresentBox
{
	public class PresentBoxHistoryPresenter : MonoBehaviour
	{
		[SerializeField] private PresentBoxHistoryView view;					// View
		[SerializeField] private PresentBoxButtonPresenter buttonPrefab;	// リスト一つ分のボタンの元となるプレゼント

		// プレゼントボックスの内容を入れる場所
		private PresentHistoryModel[] historyList;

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
		public void OnInitialize(PresentBoxModel model, Action completedEvent)
		{
			// プレゼント情報を受け取る
			presentBoxModel = model;

			// The page size is the history's own, which each history load sets.
			LoadPageHistory(() => 
			{
				// 取得した情報をもとに表示する
				PageItemMax = model.HistoryPageQuantity;
				CreatePresentList();

				completedEvent();
			});
		}

		/// <summary>
		/// リストを生成する
		/// </summary>
		private void CreatePresentList()
		{
			var num = historyList.Length;

			this.scroll.Init(this.view.Scroll, this.buttonPrefab, false);
			this.scroll.Load(num, (item, index) =>
			{
				UpdateItem(item,index,num);
			});
		}

		/// <summary>
		/// リストを更新する
		/// </summary>
		private void UpdatePresentList()
		{
			var num = historyList.Length;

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
			// Rows at or past num hide their parent object and are not rebound, while rows inside
			// the range get the matching history entry.
			item.transform.parent.gameObject.SetActive(bItem);
			if(bItem)
			{
				item.Init(historyList[index]);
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
				LoadPageHistory(() =>
				{
					UpdatePresentList();
					UpdateDisp();

					// スクロール位置を初期化
					view.Scroll.normalizedPosition = Vector2.one;
				});
			}
		}

		/// <summary>
		/// ページ変更用の表示
		/// </summary>
		private void UpdateDisp()
		{
			// ヒストリー情報
			int numAll = presentBoxModel.TotalHistoryQuantity;
			// 最大ページ数を決め
			pageMax = (numAll -1) / PageItemMax + 1;
			// もしズレてたら修正する
			page = Mathf.Clamp(page, 1, pageMax);

			view.SetPageText(page, pageMax);
			// The back button hides on the first page and the next button hides on the last, so
			// with a single page both are hidden.
			view.PageBackButton.gameObject.SetActive(page != 1);
			view.PageNextButton.gameObject.SetActive(page != pageMax);
			// もしので0件かどうか表示
			view.SetEmptyText(numAll == 0);
		}

		/// <summary>
		/// 引数のページに変更し書き込み
		/// </summary>
		private void LoadPageHistory(Action completedEvent)
		{
			// ヒストリー情報
			presentBoxModel.LoadHistory(page, () =>
			{
				// On success the page size and list are taken from the model before the display
				// update and the caller's callback. The error callback makes MenuManager step back
				// out of the menu.
				PageItemMax = presentBoxModel.HistoryPageQuantity;
				historyList = presentBoxModel.HistoryList;
				UpdateDisp();

				completedEvent();
			}, () =>
			{
				SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
			});
		}
	}
}
