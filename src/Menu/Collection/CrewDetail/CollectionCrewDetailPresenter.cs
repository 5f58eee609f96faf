/*
 * Runs the crew detail screen as two swipeable pages. currentPage shows the selected crew, and
 * nextPage is the other page the swipe works with. The selection lives in CollectionModel. Each
 * swipe callback refills both pages from the model, reapplies the tab the user had open, then
 * moves the selection and calls PrepareNearlyPage. That step locks swiping while the model checks
 * neighboring crews, then unlocks only the directions that have a crew.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Collection.CrewDetail
{
	public class CollectionCrewDetailPresenter : MonoBehaviour
	{
		[SerializeField] private CollectionCrewPagePresenter currentPage;
		[SerializeField] private CollectionCrewPagePresenter nextPage;
		[SerializeField] private PageSwipe pageAnim;

		/// <summary>
		/// Remembers the open tab across page changes, so a new crew opens on the same tab.
		/// </summary>
		private int selectTabIndex = 0;

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void OnAwake()
		{
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="completedEvent"></param>
		public void OnInitialize(CompletedDelegate completedEvent)
		{
			// nextPage starts empty until the first swipe fills it.
			currentPage.Init(SingletonClass<CollectionModel>.Instance.GetSelectCrewModel());
			nextPage.Init(null);

			// The callback given to PageSwipe refills currentPage from the current selection and
			// restores the saved tab.
			pageAnim.OnInitialize(new Action(() =>
			{
				currentPage.Init(SingletonClass<CollectionModel>.Instance.GetSelectCrewModel());
				currentPage.InvokeTabButton(selectTabIndex);
			}));

			//ページ更新待機
			PrepareNearlyPage();

			//次ページ操作時
			pageAnim.SetNextCallback(new Action(() =>
			{
				//末端なら中止
				if (SingletonClass<CollectionModel>.Instance.IsLastSelectCrew) return;

				//現在ページのタブ状態保存
				selectTabIndex = currentPage.TabIndex;

				//現在ページへ次ページ設定
				currentPage.Init(SingletonClass<CollectionModel>.Instance.GetSelectCrewModel());
				// Both pages are filled before NextSelectCrew moves the selection, so currentPage
				// receives the crew selected before the move and nextPage the one after it.
				currentPage.InvokeTabButton(selectTabIndex);

				//次ページへ次々ページ設定
				nextPage.Init(SingletonClass<CollectionModel>.Instance.GetNextCrewModel());
				// Reapplies the same saved tab, so both pages match during the swipe.
				nextPage.InvokeTabButton(selectTabIndex);

				//顧客情報上書き
				SingletonClass<CollectionModel>.Instance.NextSelectCrew();

				//ページ更新待機
				PrepareNearlyPage();
			}));

			//前ページ操作時
			pageAnim.SetPreviousCallback(new Action(() =>
			{
				//末端なら中止
				if (SingletonClass<CollectionModel>.Instance.IsFirstSelectCrew) return;

				//現在ページのタブ状態保存
				selectTabIndex = currentPage.TabIndex;

				//次ページへ現在ページ設定
				nextPage.Init(SingletonClass<CollectionModel>.Instance.GetSelectCrewModel());
				// Mirror of the next-page callback: nextPage gets the current crew and currentPage
				// the previous crew, both filled before PreviousSelectCrew moves the selection.
				nextPage.InvokeTabButton(selectTabIndex);

				//現在ページへ前ページ設定
				currentPage.Init(SingletonClass<CollectionModel>.Instance.GetPreviousCrewModel());
				currentPage.InvokeTabButton(selectTabIndex);

				//顧客情報上書き
				SingletonClass<CollectionModel>.Instance.PreviousSelectCrew();

				//ページ更新待機
				PrepareNearlyPage();
			}));

			completedEvent();
		}

		/// <summary>
		/// ページ準備開始
		/// </summary>
		private void PrepareNearlyPage()
		{

			// Called before the asynchronous neighbor check starts, so no swipe can begin while
			// the model is loading.
			pageAnim.OnStartPrepare();
			SingletonClass<CollectionModel>.Instance.CheckNearlyCrewModel(() =>
			{

				pageAnim.OnFinishPrepare();
				// After the check, swiping forward is allowed only if the selection is not the
				// last crew, and swiping back only if it is not the first.
				pageAnim.SetPageSwipe(
				!SingletonClass<CollectionModel>.Instance.IsLastSelectCrew,
				!SingletonClass<CollectionModel>.Instance.IsFirstSelectCrew
				);
			});
		}

	}
}
