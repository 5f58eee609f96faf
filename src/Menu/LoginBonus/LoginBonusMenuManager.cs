/*
 * Menu scene that shows the login bonus pages as tabs for browsing. Once data and resources are
 * loaded, AwakeTab creates one tab per event model, sets every page to menu mode and starts the
 * tab manager on page 0. The scene load is reported complete only after that.
 */
using UnityEngine;
using static VELBEVEX.Network.CommonHome;
using UniRx;
using VELBEVEX.Text;
using UniRx.Triggers;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusMenuManager : MenuSceneBase
	{

		private const int DefaultPageId = 0;

		public override string SceneName { get { return "LoginBonusMenu"; } }

		[SerializeField]
		public LoginBonusEventPresenter eventPresenter;
		[SerializeField]
		private TabManager tabManager;

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			if (!SingletonClass<LoginBonusModelManager>.Instance.IsLoaded)
			{
				SingletonClass<LoginBonusModelManager>.Instance.LoadData(() =>
				{
					SingletonClass<LoginBonusModelManager>.Instance.LoadResource(gameObject, () =>
					{
						AwakeTab();
						loadCompletedEvent();
					});
				}, () =>
				{
					errorEvent();
				});
			}
			else
			{
				SingletonClass<LoginBonusModelManager>.Instance.LoadResource(gameObject, () =>
				{
					AwakeTab();
					loadCompletedEvent();
				});
			}
		}

		/// <summary>
		/// The first event reuses the presenter placed in the scene, and each further event gets a
		/// clone under the same parent, so two events give presenters with EventNumber 0 and 1.
		/// With no events, no event tab is made.
		/// </summary>
		public void AwakeTab()
		{
			var models = SingletonClass<LoginBonusModelManager>.Instance.EventModel;
			if (models.Length >= 1)
			{
				var presenter = eventPresenter;
				tabManager.CreateNormalTab(presenter.gameObject, "期間限定");
				presenter.EventNumber = 0;

				for (int i = 1; i < models.Length; i++)
				{
					presenter = Instantiate(eventPresenter, eventPresenter.transform.parent, false);
					tabManager.CreateNormalTab(presenter.gameObject, "期間限定");
					presenter.EventNumber = i;
				}
			}

			// The clones are made before this query so that they are included too. Each page gets
			// InitCommon(true), which deactivates it without collapsing content, then its menu
			// display, and then it is shown.
			var pages = tabManager.GetComponentsInPage<LoginBonusPresenterBase>();
			foreach (var page in pages)
			{
				page.InitCommon(true);
				page.OnInitMenu();
				page.SetEnable(true, true);
			}
			// Switching to a tab needs no extra work, so the callback completes at once.
			tabManager.OnStart<LoginBonusEventPresenter>(DefaultPageId, (int index, LoginBonusEventPresenter page, System.Action completed) =>
			{
				completed();
			});
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			loadCompletedEvent();
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.LoginBonus));
		}
	}
}
