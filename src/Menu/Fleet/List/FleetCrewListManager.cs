/*
 * Hosts the crew list menu scene and passes each lifecycle step to its presenter. The awake and
 * initialize steps call the presenter first and then report completion at once. Load completion is
 * forwarded directly. Start and end animations keep the base scene behaviour. The header title is
 * replaced with the crew list text.
 */
using UnityEngine;

namespace Marine.Menu.Fleet.List
{
	public class FleetCrewListManager :MenuSceneBase
	{
		[SerializeField]
		FleetCrewListPresenter crewListPresenter;

		public override string SceneName
		{
			get{ return "FleetCrewList"; }
		}

		protected override void OnAwake (CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			crewListPresenter.OnAwake();
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			crewListPresenter.OnInitialize();
			// Completion is reported only after the presenter's OnInitialize has built the list,
			// so the list exists before the scene's load-completed step runs.
			loadCompletedEvent();
		}

		protected override void OnLoadCompleted()
		{
			crewListPresenter.OnLoadCompleted();
		}

		protected override void OnStartAnimation (CompletedDelegate completedEvent)
		{
			base.OnStartAnimation (completedEvent);
		}

		protected override void OnEndAnimation(CompletedDelegate completedEvent) 
		{
			base.OnEndAnimation(completedEvent);
		}

		protected override void OnChangeHeader()
		{

			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.FleetCrewList), false);			
		}
	}
}
