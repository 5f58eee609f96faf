/*
 * Scene entry for the ship factory. Awake reports completion right after the presenter's OnAwake.
 * Initialisation waits for FactoryModelManager to load the ship list, then initialises the
 * presenter and reports completion, or reports the load error instead.
 */
using VELBEVEX.Network;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Factory
{
	public class FactoryShipManager : MenuSceneBase
	{
		public override string SceneName{ get{ return "FactoryShip"; } }

		[SerializeField]
		private FactoryShipPresenter presenter;
		
		#region Initialize

		protected override void OnAwake( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent )
		{
			presenter.OnAwake();
			loadCompletedEvent();
		}

		protected override void OnInitialize( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent )
		{
			SingletonClass<FactoryModelManager>.Instance.LoadFactoryShipList(
				() =>
					{
						presenter.OnInitialize();
						
						loadCompletedEvent();
					},
				() =>
					{
						errorEvent();
					} );
		}

		protected override void OnChangeHeader()
		{
			// The title is looked up from the selected dock's Id.
			var dockName = FactoryDockModel.GetDockName( true, SingletonClass<FactoryModelManager>.Instance.SelectedDock.Id );

			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle( dockName, false );
		}
		#endregion
	}
}
