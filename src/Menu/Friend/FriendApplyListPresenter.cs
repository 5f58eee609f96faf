/*
 * Lists the models from LoadRequestList and lets the selected one be cancelled. OnPageChange
 * builds the buttons and stores the list length in count. The OK button asks for confirmation and
 * calls LoadRequestCancel. The selected row is then removed, the selection cleared and count
 * decremented, so the empty view appears at zero.
 */
using System;
using VELBEVEX;
using VELBEVEX.Text;
using UniRx;

namespace Marine.Menu.Friend
{
	public class FriendApplyListPresenter : FriendPresenterBase
	{
		private int count;

		public override void OnAwake()
		{
			this.UpdateButtonEnable();
			this.View.OKButton.OnClickAsObservable().Subscribe(delegate(Unit _)
			{
				FriendModel selectedModel = this.SelectedModel;
				if (selectedModel != null)
				{
					string title = TextManager.Get(VELBEVEX.Text.Friend.RequestRemove);
					string description = string.Format(TextManager.Get(VELBEVEX.Text.Friend.RequestRemoveConfirm), selectedModel.Name);
					string result = TextManager.Get(VELBEVEX.Text.Friend.RequestRemoveResult);
					this.ShowYesNoPopup(title, description, delegate
					{
						// onListUpdate is passed both as the close action of the result popup and
						// as LoadRequestCancel's third argument, so the row is removed on either
						// path.
						Action onListUpdate = delegate()
						{
							this.RemoveButtonAtIndex(this.SelectedIndex);
							this.UnSelectButton();
							this.count--;
							this.View.SetEmpty(this.count == 0);
						};
						SingletonClass<FriendModelManager>.Instance.LoadRequestCancel(this.SelectedModel, delegate
						{
							PopupWindowManager.Open(title, result, onListUpdate, false);
						}, onListUpdate);
					});
				}
				else
				{
					PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.RequestRemove), TextManager.Get(VELBEVEX.Text.Friend.FriendNotSelect), null, false);
				}
			});
		}

		public override void OnPageChange(Action onCompleted)
		{
			SingletonClass<FriendModelManager>.Instance.LoadRequestList(delegate
			{
				FriendModel[] requestList = SingletonClass<FriendModelManager>.Instance.RequestList;
				this.CreateButtons(requestList);
				this.count = requestList.Length;
				this.View.SetEmpty(this.count == 0);
				onCompleted();
			});
		}
	}
}
