/*
 * Lists the models from the approval list and lets the selected one be accepted with OK or
 * rejected with NG. Both paths confirm with a yes/no popup and call LoadApproval with true or
 * false. On the success callback, a result popup removes the row, reselects the first non-null
 * model and decrements count. On the other callback, the approval list is reloaded and rebuilt.
 * Accepting is refused up front when nothing is selected or the friend list is already at its
 * maximum.
 */
using VELBEVEX;
using VELBEVEX.Text;
using System;
using UniRx;

namespace Marine.Menu.Friend
{
	public class FriendPermitListPresenter : FriendPresenterBase
	{
		private int count;

		public override void OnAwake()
		{
			this.UpdateButtonEnable();
			this.View.OKButton.OnClickAsObservable().Subscribe(delegate(Unit _)
			{
				if (this.SelectedModel == null)
				{
					PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.Approval), TextManager.Get(VELBEVEX.Text.Friend.FriendNotSelect), null, false);
				}
				else if (SingletonClass<FriendModelManager>.Instance.IsMax)
				{
					PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.Approval), TextManager.Get(VELBEVEX.Text.Friend.FriendListFull), null, false);
				}
				else
				{
					string title = TextManager.Get(VELBEVEX.Text.Friend.Approval);
					string description = string.Format(TextManager.Get(VELBEVEX.Text.Friend.ApprovalConfirm), this.SelectedModel.Name);
					string result = TextManager.Get(VELBEVEX.Text.Friend.ApprovalResult);
					this.ShowYesNoPopup(title, description, delegate
					{
						SingletonClass<FriendModelManager>.Instance.LoadApproval(this.SelectedModel, true, delegate
						{
							PopupWindowManager.Open(title, result, delegate
							{
								this.RemoveButtonAtIndex(this.SelectedIndex);
								this.ResetSelection();
								this.count--;
								this.View.SetEmpty(this.count == 0);
							}, false);
						}, delegate
						{
							SingletonClass<FriendModelManager>.Instance.LoadApprovalList(delegate
							{
								this.UpdateList();
							});
						});
					});
				}
			});
			this.View.NGButton.OnClickAsObservable().Subscribe(delegate(Unit _)
			{
				FriendModel selectedModel = this.SelectedModel;
				if (selectedModel != null)
				{
					string title = TextManager.Get(VELBEVEX.Text.Friend.Reject);
					string description = string.Format(TextManager.Get(VELBEVEX.Text.Friend.RejectConfirm), selectedModel.Name);
					string result = TextManager.Get(VELBEVEX.Text.Friend.RejectResult);
					this.ShowYesNoPopup(title, description, delegate
					{
						SingletonClass<FriendModelManager>.Instance.LoadApproval(this.SelectedModel, false, delegate
						{
							PopupWindowManager.Open(title, result, delegate
							{
								this.RemoveButtonAtIndex(this.SelectedIndex);
								this.ResetSelection();
								this.count--;
								this.View.SetEmpty(this.count == 0);
							}, false);
						}, delegate
						{
							SingletonClass<FriendModelManager>.Instance.LoadApprovalList(delegate
							{
								this.UpdateList();
							});
						});
					});
				}
				else
				{
					PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.Reject), TextManager.Get(VELBEVEX.Text.Friend.FriendNotSelect), null, false);
				}
			});
		}

		public override void OnPageChange(Action onCompleted)
		{
			SingletonClass<FriendModelManager>.Instance.LoadApprovalList(delegate
			{
				this.UpdateList();
				onCompleted();
			});
		}

		/// <summary>
		/// CreateButtons clears the selection first, and ResetSelection then picks the first
		/// non-null entry. So after a load the top valid row is selected, and OK and NG are enabled
		/// whenever the list has one.
		/// </summary>
		private void UpdateList()
		{
			FriendModel[] approvalList = SingletonClass<FriendModelManager>.Instance.ApprovalList;
			this.CreateButtons(approvalList);
			this.ResetSelection();
			this.count = approvalList.Length;
			this.View.SetEmpty(this.count == 0);
		}

		private void ResetSelection()
		{
			// With entries [null, A, B], index 1 and model A are selected. With no non-null
			// entries the selection stays cleared.
			FriendModel[] approvalList = SingletonClass<FriendModelManager>.Instance.ApprovalList;
			this.UnSelectButton();
			for (int i = 0; i < approvalList.Length; i++)
			{
				if (approvalList[i] != null)
				{
					this.SelectedIndex = i;
					this.SelectedModel = approvalList[i];
					// SelectButton highlights the row only if it has already been created in the
					// scroll.
					this.SelectButton(this.SelectedIndex);
					break;
				}
			}
			this.UpdateButtonEnable();
		}
	}
}
