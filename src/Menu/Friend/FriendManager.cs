/*
 * Builds the friend scene: four text tabs, then a badge on tab 2 bound to the approval count. A
 * LoadIndex call follows, and its success wakes every presenter, starts the tab manager on page 0
 * and reports the scene as loaded. Each page switch is routed to that presenter's OnPageChange,
 * and the tab manager continues only when it finishes. A LoadIndex failure goes straight to
 * errorEvent.
 */
using VELBEVEX;
using VELBEVEX.Text;
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Friend
{
	public class FriendManager : MenuSceneBase
	{
		private const int DefaultPageId = 0;

		[SerializeField]
		private TabManager tabManager = null;

		[SerializeField]
		private FriendPresenterBase[] presenters;

		public override string SceneName
		{
			get
			{
				return "Friend";
			}
		}

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			FriendModelManager instance = SingletonClass<FriendModelManager>.Instance;
			this.tabManager.CreateNormalTab(0, TextManager.Get(VELBEVEX.Text.Friend.Tab1));
			this.tabManager.CreateNormalTab(1, TextManager.Get(VELBEVEX.Text.Friend.Tab2));
			this.tabManager.CreateNormalTab(2, TextManager.Get(VELBEVEX.Text.Friend.Tab3));
			this.tabManager.CreateNormalTab(3, TextManager.Get(VELBEVEX.Text.Friend.Tab4));
			IDisposable disposable = SingletonClass<FriendModelManager>.Instance.ApprovalCount.Subscribe(delegate(int count)
			{
				int tabId = 2;
				this.tabManager.SetBadgeNum(tabId, count);
			});
			// Tying the subscription to tabManager disposes it when that object is destroyed, so
			// badge updates stop with it.
			disposable.AddTo(this.tabManager);
			instance.LoadIndex(delegate
			{
				for (int i = 0; i < this.presenters.Length; i++)
				{
					this.presenters[i].OnAwake();
				}
				this.tabManager.OnStart<FriendPresenterBase>(0, delegate(int index, FriendPresenterBase page, Action onCompleted)
				{
					page.OnPageChange(delegate
					{
						onCompleted();
					});
				});
				loadCompletedEvent();
			}, delegate
			{
				errorEvent();
			});
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.Friend), false);
		}
	}
}
