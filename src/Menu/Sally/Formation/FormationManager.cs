/*
 * Scene controller for the formation selection scene, registered under the name SallyFormation. It
 * hands each load stage to FormationPresenter: OnAwake builds the tabs and slots, and
 * OnLoadCompleted wires the buttons.
 */
using UnityEngine;

namespace Marine.Menu.Sally.Formation
{
	/// <summary>
	/// 陣形選択シーン
	/// </summary>
	public class FormationManager : MenuSceneBase
	{
		[SerializeField]
		private FormationPresenter formationPresenter;

		/// <summary>
		/// シーン名
		/// </summary>
		public override string SceneName { get { return "SallyFormation"; } }

		protected override void OnAwake( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent )
		{
			formationPresenter.OnAwake();
			// Completion is reported only after the presenter has built its UI synchronously.
			loadCompletedEvent();
		}

		protected override void OnInitialize( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent )
		{
			// Nothing is loaded at this stage, so it completes at once.
			loadCompletedEvent();
		}
		protected override void OnLoadCompleted()
		{
			formationPresenter.OnLoadCompleted();
		}
		protected override void OnStartAnimation( CompletedDelegate completedEvent )
		{
			base.OnStartAnimation( completedEvent );
		}
		protected override void OnEndAnimation( CompletedDelegate completedEvent )
		{
			base.OnEndAnimation( completedEvent );
		}
		protected override void OnChangeHeader()
		{
			MenuCommon.Instance.Header.ChangeTitle( VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.SallyFormation), false );
		}
	}
}
