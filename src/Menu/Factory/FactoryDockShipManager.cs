/*
 * Scene entry for the ship dock list, built the same way as the parts version: awake creates the
 * dock icons, and initialize reloads or reuses the ship dock list before drawing the docks as
 * DockType.Ship. Once the transition animation finishes, it also opens the factory manual.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;

	public class FactoryDockShipManager : MenuSceneBase
	{
		[SerializeField]
		FactoryDockShipPresenter presenter;

		public override string SceneName
		{
			get { return "FactoryDockShip"; }
		}

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			presenter.OnAwake();
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			//次戦闘ステージからの遷移では情報を更新しない
			if (MenuManager.PreviousMenu == null || MenuManager.PreviousMenu.SceneName == "FleetTop" || MenuManager.PreviousMenu.SceneName == "HomePort" || MenuManager.PreviousMenu.SceneName == "Achievement")
			{
				// Reloads only when there is no previous menu or it was FleetTop, HomePort or
				// Achievement. If the reload fails, errorEvent runs and the presenter is not
				// drawn.
				SingletonClass<FactoryModelManager>.Instance.LoadFactoryShipList(
					() =>
					{
						presenter.OnInitialize(DockType.Ship);
						loadCompletedEvent();
					},
					() =>
					{
						errorEvent();
					}
				);
			}
			else
			{
				presenter.OnInitialize(DockType.Ship);
				loadCompletedEvent();
			}
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.FactoryDockShip), false);
		}

		protected override void OnTransitionAnimeCompleted()
		{
			// Runs only after the transition animation has completed, so the manual appears over
			// the finished screen.
			PopupWindowManager.Manual(ManualType.Factory);
		}
	}
}
