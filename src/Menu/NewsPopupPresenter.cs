/*
 * Builds the news popup. It initializes the banner from the home model's banner list, fills a
 * scroll list with one panel per news entry and wires the close button. Clicking a panel opens a
 * web view on the news URL, with the entry's id as the query.
 */
using System;
using UnityEngine;
using VELBEVEX.Text;
using UniRx;
using Marine.Menu.Home;

namespace Marine.Menu
{
	public class NewsPopupPresenter : PopupPresenterBase
	{
		[SerializeField] private NewsPopupView view;
		[SerializeField] private NewsBannerPresenter bannerPresenter;
		[SerializeField] private NewsPanelPresenter panelPrefab;

		private ScrollAssistant<NewsPanelPresenter> scroll = new ScrollAssistant<NewsPanelPresenter>();

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(Action closeEvent)
		{
			// バナー初期化
			bannerPresenter.Init(SingletonClass<HomeModel>.Instance.NewsBannerList, ListUseAllArea);

			// リスト作成
			CreateList();
			view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				if (closeEvent != null)
				{
					closeEvent();
				}
			});
		}

		public void CreateList()
		{
			var models = SingletonClass<HomeModel>.Instance.NewsList;

			// With no news list nothing is built, but Init still wires the close button
			// afterwards.
			if (models == null)
			{
				return;
			}

			var count = models.Count;
			// スクロールリストを生成
			scroll.Init(view.Scroll, panelPrefab, true);
			scroll.Load(count, (panel, index) =>
			{
				panel.Init(models[index], () =>
				{
					// For example, an entry with Id 42 yields the news base URL followed by
					// ?id=42.
					var url = $"{Marine.WebView.WebViewModel.GetNewsUrl()}?{"id"}={models[index].Id}";
					PopupWindowManager.OpenWebView(url);
				});
			});
		}

		/// <summary>
		/// おしらせ一覧のエリアで横幅を使い切る
		/// </summary>
		private void ListUseAllArea()
		{
			// Handed to the banner presenter as a callback, this moves the scroll area to its
			// parent's origin and copies the parent's size, so the list fills that space.
			var listTrans = view.Scroll.GetComponent<RectTransform>();
			// リストエリアの座標位置を、親に揃える
			listTrans.localPosition = Vector2.zero;
			// リストエリアのサイズを、親に合わせる
			listTrans.sizeDelta = listTrans.parent.GetComponent<RectTransform>().sizeDelta;
		}
	}
}
