/*
 * Hosts the parts list menu scene and passes each lifecycle step to its presenter. The awake and
 * initialize steps call the presenter first and then report completion at once. Load completion is
 * forwarded directly. Start and end animations keep the base scene behaviour. The header title is
 * replaced with the parts list text.
 */
using UnityEngine;
using System.Collections.Generic;
using VELBEVEX.Text;


namespace Marine.Menu.Fleet.List
{
	public class FleetPartsListManager :MenuSceneBase
	{
		[SerializeField]
		FleetPartsListPresenter partsListPresenter;

		public override string SceneName
		{
			get{ return "FleetPartsList"; }
		}

		protected override void OnAwake (CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			partsListPresenter.OnAwake();
			loadCompletedEvent();
		}
		
		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			partsListPresenter.OnInitialize();
			// Completion is reported only after the presenter's OnInitialize has built the list,
			// so the list exists before the scene's load-completed step runs.
			loadCompletedEvent();
		}
		
		protected override void OnLoadCompleted()
		{
			partsListPresenter.OnLoadCompleted();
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
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetPartsList), false);			
		}
	}
}
