/*
 * Scene entry for the parts production screen. Unlike the dock list scenes, it always reloads the
 * parts dock list before initializing the presenter, and it titles the header with the selected
 * dock's name.
 */
namespace Marine.Menu.Factory
{
    using UnityEngine;

    public class FactoryPartsManager : MenuSceneBase
    {
        [SerializeField]
        FactoryPartsPresenter presenter;


        public override string SceneName
        {
            get { return "FactoryParts"; }
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            presenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsList(() =>
                {
                    presenter.OnInitialize();
                    loadCompletedEvent();
                },
                () =>
                {
                    // If the reload fails, errorEvent runs and the presenter is never initialized.
                    errorEvent();
                }
            );
        }

        protected override void OnChangeHeader()
        {
			// Relies on SelectedDock having been set, which the dock list does when an empty dock
			// is tapped before changing to this scene.
			int id = SingletonClass<FactoryModelManager>.Instance.SelectedDock.Id;
			string dockName = FactoryDockModel.GetDockName(false, id);

			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(dockName, false);
		}
    }
}
