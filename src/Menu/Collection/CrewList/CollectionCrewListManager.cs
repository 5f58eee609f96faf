/*
 * Menu scene for the crew list: it forwards awake and initialize to the list presenter and sets
 * the header title to the collection crew title.
 */
using System;

namespace Marine.Menu.Collection.CrewList
{
	public class CollectionCrewListManager : MenuSceneBase
	{
		public override String SceneName => "CollectionCrewList";
		[UnityEngine.SerializeField]
		CollectionCrewListPresenter listPresenter;

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			listPresenter.OnAwake();
			// Reported right after the presenter has hooked up the page buttons.
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// Completion waits until the presenter has loaded the list and built the first page.
			listPresenter.OnInitialize(loadCompletedEvent);
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.CollectionCrew), false);
		}
	}
}
