/*
 * Shows the friend list with a count/max label and lets the selected friend be removed.
 * friendCount is read from FriendList on awake and on page change. After a confirmed removal it is
 * decremented locally instead of reloading the list. The OK button confirms through a yes/no popup
 * and calls LoadRemove. The list changes only once the result popup closes.
 */
using VELBEVEX;
using VELBEVEX.Text;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Friend
{
	public class FriendListPresenter : FriendPresenterBase
	{
		[SerializeField]
		private Text FriendNum;

		/// <summary>
		/// The initial 10 is overwritten in OnAwake before it is displayed.
		/// </summary>
		private int friendCount = 10;

		public override void OnAwake()
		{
			this.friendCount = SingletonClass<FriendModelManager>.Instance.FriendList.Length;
			this.CreateFriendList();
			this.UpdateFriendNum();
			this.UpdateButtonEnable();
			this.View.OKButton.OnClickAsObservable().Subscribe(delegate(Unit _)
			{
				FriendModel selectedModel = this.SelectedModel;
				if (selectedModel != null)
				{
					string title = TextManager.Get(VELBEVEX.Text.Friend.FriendRemove);
					string description = string.Format(TextManager.Get(VELBEVEX.Text.Friend.FriendRemoveConfirm), selectedModel.Name);
					string result = TextManager.Get(VELBEVEX.Text.Friend.FriendRemoveResult);
					this.ShowYesNoPopup(title, description, delegate
					{
						SingletonClass<FriendModelManager>.Instance.LoadRemove(this.SelectedModel, delegate
						{
							PopupWindowManager.Open(title, result, delegate
							{
								this.RemoveButtonAtIndex(this.SelectedIndex);
								this.friendCount--;
								this.UpdateFriendNum();
								this.UnSelectButton();
							}, false);
						});
					});
				}
				else
				{
					PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.FriendRemove), TextManager.Get(VELBEVEX.Text.Friend.FriendNotSelect), null, false);
				}
			});
		}

		public override void OnPageChange(Action onCompleted)
		{
			SingletonClass<FriendModelManager>.Instance.LoadIndex(delegate
			{
				this.friendCount = SingletonClass<FriendModelManager>.Instance.FriendList.Length;
				this.CreateFriendList();
				this.UpdateFriendNum();
				onCompleted();
			}, delegate
			{
			});
		}

		private void CreateFriendList()
		{
			FriendModel[] friendList = SingletonClass<FriendModelManager>.Instance.FriendList;
			this.CreateButtons(friendList);
		}

		private void UpdateFriendNum()
		{
			// With 7 friends and a maximum of 30 this reads 7/30; at 0 the empty view is shown.
			this.FriendNum.text = string.Format("{0}/{1}", this.friendCount, SingletonClass<FriendModelManager>.Instance.MaxFriendCount);
			this.View.SetEmpty(this.friendCount == 0);
		}
	}
}
