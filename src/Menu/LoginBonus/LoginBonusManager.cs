/*
 * Scene that plays the login bonus pages one after another and then returns to the home menu.
 * OnAwake loads the model data only if it isn't loaded yet, then loads resources. OnInitialize
 * hides every page and starts the chain at page 0, where each page's completion callback advances
 * to the next.
 */
using UnityEngine;
using static VELBEVEX.Network.CommonHome;
using UniRx;
using VELBEVEX.Text;
using UniRx.Triggers;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusManager : MenuSceneBase
	{
		[SerializeField]
		private Page[] pages;
		public override string SceneName { get { return "LoginBonus"; } }

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			if (!SingletonClass<LoginBonusModelManager>.Instance.IsLoaded)
			{
				// A data load failure reports the error, while resource loading has no error path
				// here.
				SingletonClass<LoginBonusModelManager>.Instance.LoadData(() =>
				{
					SingletonClass<LoginBonusModelManager>.Instance.LoadResource(gameObject, () =>
					{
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
					loadCompletedEvent();
				});
			}

		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// InitCommon(false) deactivates each page and collapses its movable content, so all
			// pages start hidden before the chain shows them one at a time.
			foreach (var page in pages)
			{
				page.presenter.InitCommon(false);
			}
			SetNextPage(0);

			loadCompletedEvent();
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.LoginBonus));
		}

		/// <summary>
		/// Recursive step: the callback hides the finished page and moves on, so three pages run 0,
		/// 1, 2 and then go home. pages must hold at least one entry.
		/// </summary>
		public void SetNextPage(int page)
		{
			var child = pages[page].presenter;
			child.OnInit(() =>
			{
				child.SetEnable(false, false);
				page += 1;
				if (page >= pages.Length)
				{
					MenuManager.ToHomeMenu();
				}
				else
				{
					SetNextPage(page);
				}
			});
		}

		[System.Serializable]
		public struct Page
		{
			public bool enabled;
			public LoginBonusPresenterBase presenter;
		}
	}
}
