/*
 * Scene controller for the fleet formation screen, reporting the scene name "FleetFormation". On
 * awake it lets the presenter set itself up before signalling completion, and initialization
 * completes at once. Load completion is passed on to the presenter, the header title comes from
 * the text table, and the start and end animations use the base behaviour.
 */
using Marine.Menu.Popup;
using Marine.Menu.Sally.Formation;

using UnityEngine;

using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Formation
{
	public class FleetFormationManager : MenuSceneBase
	{
		[SerializeField]
		private FleetFormationPresenter fleetFormationPresenter = default;
		
		/// <summary>
		/// シーン名(アセットバンドル名)
		/// </summary>
		public override string SceneName
		{
			get { return "FleetFormation"; }
		}

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			fleetFormationPresenter.OnAwake();
			
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			loadCompletedEvent();
		}

		protected override void OnLoadCompleted()
		{
			fleetFormationPresenter.OnLoadCompleted();
		}

		protected override void OnStartAnimation(CompletedDelegate completedEvent)
		{
			base.OnStartAnimation(completedEvent);
		}
		
		protected override void OnEndAnimation(CompletedDelegate completedEvent)
		{
			base.OnEndAnimation(completedEvent);
		}
		
		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetFormation), false);
		}
	}
}
