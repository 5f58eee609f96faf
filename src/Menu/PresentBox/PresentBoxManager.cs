using System;
using UnityEngine;
using VELBEVEX.Text;

namespace Marine.Menu.PresentBox
{
	/// <summary>
	/// プレゼントボックス画面. Two tabs: the gifts to receive and the history of received gifts.
	/// The gift list is loaded on every entry; the history when its tab is opened and it is out of
	/// date.
	/// </summary>
	public class PresentBoxManager : MenuSceneBase
	{
		private const int PresentPageId = 0;
		private const int HistoryPageId = 1;

		[SerializeField] private TabManager tabManager;
		[SerializeField] private PresentBoxPresenter presentPresenter;
		[SerializeField] private PresentBoxHistoryPresenter historyPresenter;

		private PresentBoxModel model;

		public override string SceneName { get { return "PresentBox"; } }

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			tabManager.CreateNormalTab(presentPresenter.gameObject, TextManager.Get(VELBEVEX.Text.PresentBox.Tab1));
			tabManager.CreateNormalTab(historyPresenter.gameObject, TextManager.Get(VELBEVEX.Text.PresentBox.Tab2));
			presentPresenter.OnAwake();
			historyPresenter.OnAwake();

			// Receiving gifts marks the history as out of date, so it is loaded again the next
			// time its tab opens.
			tabManager.OnStart<MonoBehaviour>(PresentPageId, (int index, MonoBehaviour page, Action onCompleted) =>
			{
				if (index == HistoryPageId && model.NeedHistoryLoad)
				{
					historyPresenter.OnInitialize(model, onCompleted);
				}
				else
				{
					onCompleted();
				}
			});
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			model = new PresentBoxModel();
			presentPresenter.OnInitialize(model, loadCompletedEvent, errorEvent);
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.PresentBox), false);
		}
	}
}
