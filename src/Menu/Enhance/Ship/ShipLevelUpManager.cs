using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Enhance.Ship
{
	/// <summary>
	/// Scene entry for ship level-up. The model lives with the scene: the list is loaded each
	/// time the screen is initialized.
	/// </summary>
	public class ShipLevelUpManager : MenuSceneBase
	{
		public override string SceneName { get { return "EnhanceShipLevelUp"; } }

		[SerializeField] ShipLevelUp presenter;

		private ShipLevelUpModel model = new ShipLevelUpModel();

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			presenter.OnAwake(model);
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			model.LoadList(() =>
			{
				presenter.OnInitialize();
				loadCompletedEvent();
			}, () => { errorEvent(); });
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.EnhanceLevelup), false);
		}
	}
}
