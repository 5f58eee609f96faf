using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Enhance.Ship
{
	/// <summary>
	/// Scene entry for a ship's skills: learn, retry, level up and release. The skill info of the
	/// ship chosen in EnhanceModel is loaded each time the screen is initialized.
	/// </summary>
	public class ShipSkillManager : MenuSceneBase
	{
		public override string SceneName { get { return "EnhanceShipSkill"; } }

		[SerializeField] ShipSkill presenter;

		private ShipSkillModel model = new ShipSkillModel();

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			presenter.OnAwake();
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			model.LoadInfo(() =>
			{
				presenter.OnInitialize(model);
				loadCompletedEvent();
			}, () => { errorEvent(); });
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.EnhanceSkill), false);
		}
	}
}
