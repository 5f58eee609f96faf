/*
 * Scene entry for parts selling. It hands each load stage to FleetPartsSellPresenter in order:
 * awake, initialize, then load completed. The awake and initialize stages report completion at
 * once after the presenter call returns, so loading goes on with no wait. The animations use the
 * base behaviour, and the header shows the parts sell title.
 */
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Fleet.Sell
{
	public class FleetPartsSellManager : MenuSceneBase
	{
		[SerializeField]
		private FleetPartsSellPresenter partsSellPresenter = null;

		/// <summary>
		/// Scene identifier returned to the menu scene base.
		/// </summary>
		public override string SceneName
		{
			get
			{
				return "FleetPartsSell";
			}
		}

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			partsSellPresenter.OnAwake();

			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			partsSellPresenter.OnInitialize();

			loadCompletedEvent();
		}

		protected override void OnLoadCompleted()
		{
			partsSellPresenter.OnLoadCompleted();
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
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetPartsSell), false);
		}
	}
}
