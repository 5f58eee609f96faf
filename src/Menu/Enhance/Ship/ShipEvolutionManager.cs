/*
 * Scene manager for ship evolution. On awake it hands the shared ShipEvolutionModel to the
 * presenter. On initialize it loads the evolution info, and only after that succeeds does it
 * initialize the presenter and report completion. A failed load goes to errorEvent instead.
 */
using VELBEVEX.Network;
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Enhance.Ship
{
	public class ShipEvolutionManager : MenuSceneBase
	{
		public override string SceneName { get { return "EnhanceShipEvolution"; } }

		[SerializeField] ShipEvolution presenter;

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			var model = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel;
			presenter.OnAwake(model);
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			var model = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel;
			model.LoadInfo(() =>
			{
				presenter.OnInitialize();
				loadCompletedEvent();
			}, () => { errorEvent(); });
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.EnhanceEvolution), false);
		}
	}
}
