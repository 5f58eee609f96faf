/*
 * Menu scene for crew detail: awake completes at once, and initialize completion is handed to the
 * detail presenter.
 */
using System;

namespace Marine.Menu.Collection.CrewDetail
{
	public class CollectionCrewDetailManager : MenuSceneBase
	{
		public override String SceneName => "CollectionCrewDetail";
		[UnityEngine.SerializeField]
		CollectionCrewDetailPresenter detailPresenter = null;

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			detailPresenter.OnAwake();
			// Reported right after the presenter's synchronous OnAwake.
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			detailPresenter.OnInitialize(loadCompletedEvent);
		}
	}
}
