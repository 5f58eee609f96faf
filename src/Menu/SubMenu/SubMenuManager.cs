/*
 * Sub-menu scene controller. It initializes the sub-menu presenter, reports load completion at
 * once, and sets the header title from the text table.
 */
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.SubMenu
{
	public class SubMenuManager : MenuSceneBase
	{
		public override string SceneName
		{
			get
			{
				return "SubMenu";
			}
		}

		[SerializeField]
		private SubMenuPresenter subMenu = null;

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			subMenu.OnInitialize();
			loadCompletedEvent();
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(VELBEVEX.Text.HeaderTitle.SubMenu), false);
		}
	}
}
