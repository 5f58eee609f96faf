/*
 * Scene manager for the material-ship selection screen. It passes the awake and initialize phases
 * through to the presenter and reports each as complete at once. When the scene is entered with no
 * previous menu, it first loads the ship overlimit model's data. It also sets the header title.
 */
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Enhance
{
	public class EnhanceSelectMaterialShipManager : MenuSceneBase
	{
		public override string SceneName { get { return "EnhanceSelectMaterialShip"; } }

		[SerializeField] EnhanceSelectMaterialShip presenter;

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			presenter.OnAwake();
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// Runs SetData only when there is no previous menu, before the presenter initializes.
			if (MenuManager.PreviousMenu == null)
			{
				SingletonClass<EnhanceModel>.Instance.ShipOverLimitModel.SetData();
			}
			presenter.OnInitialize();
			loadCompletedEvent();
		}

		protected override void OnLoadCompleted()
		{
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.EnhanceSelectStuff), false);
		}
	}
}
