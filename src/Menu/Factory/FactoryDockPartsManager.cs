/*
 * Scene entry for the parts dock list. On awake the presenter creates the dock icons and wires
 * their buttons. On initialize the parts dock list is either reloaded or reused before the
 * presenter draws the docks as DockType.Parts.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;

	public class FactoryDockPartsManager : MenuSceneBase
	{
        [SerializeField]
        FactoryDockPartsPresenter presenter;

		public override string SceneName
		{
			get { return "FactoryDockParts"; }
		}

		protected override void OnAwake( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent )
		{
            presenter.OnAwake();
			loadCompletedEvent();
		}

		protected override void OnInitialize( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent )
		{
            //次戦闘ステージからの遷移では情報を更新しない
            if (MenuManager.PreviousMenu == null || MenuManager.PreviousMenu.SceneName == "FleetTop" || MenuManager.PreviousMenu.SceneName == "HomePort" || MenuManager.PreviousMenu.SceneName == "Achievement")
            {
                // Reloads only when there is no previous menu or it was FleetTop, HomePort or
                // Achievement. Any other previous scene reuses the list FactoryModelManager
                // already holds. If the reload fails, errorEvent runs and the presenter is left
                // undrawn.
                SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsList(() =>
                    {
						presenter.OnInitialize(DockType.Parts);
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
				presenter.OnInitialize(DockType.Parts);
				loadCompletedEvent();
            }
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.FactoryDockParts), false);
		}
	}
}
