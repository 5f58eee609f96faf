/*
 * Scene controller for the PvP confirm screen. It forwards each lifecycle stage to the presenter
 * in order: awake, initialize, then load completed. It also sets the header title.
 */
using UnityEngine;
using VELBEVEX.Network;

namespace Marine.Menu.PvP.Confirm
{
	public class PvPConfirmManager : MenuSceneBase
	{
		[SerializeField]
		private PvPConfirmPresenter pvpConfirmPresenter;

		public override string SceneName
		{
			get { return "PvPConfirm"; }
		}

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			pvpConfirmPresenter.OnAwake();
			// Completion is reported as soon as the presenter call returns, so setup must finish
			// within that call.
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			pvpConfirmPresenter.OnInitialize();
			loadCompletedEvent();
		}

		protected override void OnLoadCompleted()
		{
			pvpConfirmPresenter.OnLoadCompleted();
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.BattleConfirm), false);
		}
	}
}
