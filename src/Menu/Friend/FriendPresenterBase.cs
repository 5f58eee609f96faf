/*
 * Shared base for the friend tab pages. It owns the serialized view, the row prefab and the detail
 * popup, and builds rows through a ScrollAssistant. It tracks one selection as an index, a button
 * and a model together. Tapping a row moves the selection and refreshes the enabled state of OK
 * and NG; a long press opens the friend's detail popup. Subclasses override OnAwake and
 * OnPageChange, whose default just calls onCompleted.
 */
using VELBEVEX;
using System;
using UnityEngine;

namespace Marine.Menu.Friend
{
	public abstract class FriendPresenterBase : MonoBehaviour
	{
		[SerializeField]
		private FriendView view = null;

		[SerializeField]
		private FriendButton buttonPrefab = null;

		[SerializeField]
		private DetailFriendPopupPresenter friendDetailPopup = null;

		private FriendButton selectedButton;

		private FriendModel selectedModel = null;

		/// <summary>
		/// -1 means nothing is selected; UnSelectButton restores it and also clears the button and
		/// model.
		/// </summary>
		private int selectedIndex = -1;

		private ScrollAssistant<FriendButton> scroll = new ScrollAssistant<FriendButton>();

		public FriendView View
		{
			get
			{
				return this.view;
			}
		}

		public DetailFriendPopupPresenter DetailPopupPrefab
		{
			get
			{
				return this.friendDetailPopup;
			}
		}

		public FriendModel SelectedModel
		{
			get
			{
				return this.selectedModel;
			}
			set
			{
				this.selectedModel = value;
			}
		}

		public int SelectedIndex
		{
			get
			{
				return this.selectedIndex;
			}
			set
			{
				this.selectedIndex = value;
			}
		}

		public virtual void OnAwake()
		{
		}

		public virtual void OnPageChange(Action onCompleted)
		{
			onCompleted();
		}

		public void CreateButtons(FriendModel[] models)
		{
			// Because the selection is cleared first, the selectedIndex check inside the row
			// callback can match only once a row has been selected after this point.
			this.UnSelectButton();
			this.scroll.Init(this.view.Scroll, this.buttonPrefab, true);
			this.scroll.Load(models.Length, delegate(FriendButton item, int index)
			{
				FriendModel model = models[index];
				if (this.selectedIndex == index)
				{
					item.Select(true);
					this.selectedIndex = index;
					this.selectedButton = item;
					this.selectedModel = model;
				}
				item.Init(model, delegate
				{
					// The previous button is unhighlighted before the new one, so a tap moves the
					// highlight rather than adding a second one.
					if (this.selectedButton != null)
					{
						this.selectedButton.Select(false);
					}
					item.Select(true);
					this.selectedIndex = index;
					this.selectedButton = item;
					this.selectedModel = model;
					this.UpdateButtonEnable();
				}, delegate
				{
					DetailFriendPopupPresenter.Create(this.DetailPopupPrefab, model, DetailFriendPopupType.CloseOnly, null, false);
				});
			});
		}

		public void RemoveButtonAtIndex(int index)
		{
			this.scroll.RemoveAt(index);
		}

		/// <summary>
		/// Unlike CreateButtons, a row made here ignores taps and only opens the detail popup on a
		/// long press.
		/// </summary>
		public void CreateButton(Transform parent, FriendModel model)
		{
			FriendButton friendButton = UnityEngine.Object.Instantiate<FriendButton>(this.buttonPrefab, parent, false);
			friendButton.Init(model, delegate
			{
			}, delegate
			{
				DetailFriendPopupPresenter.Create(this.DetailPopupPrefab, model, DetailFriendPopupType.CloseOnly, null, false);
			});
		}

		public void ShowYesNoPopup(string title, string description, Action onYes)
		{
			PopupWindowManager.OpenSelect(title, description, onYes, null, false);
		}

		public void UpdateButtonEnable()
		{
			if (this.View.OKButton != null)
			{
				this.view.OKButton.Enable = (this.SelectedModel != null);
			}
			if (this.View.NGButton != null)
			{
				this.view.NGButton.Enable = (this.SelectedModel != null);
			}
		}

		public void UnSelectButton()
		{
			this.selectedButton = null;
			this.selectedIndex = -1;
			this.selectedModel = null;
			this.UpdateButtonEnable();
		}

		public void SelectButton(int index)
		{
			// Only the button reference and its highlight change here. SelectedIndex and
			// SelectedModel must be set by the caller, as ResetSelection does.
			if (index < this.scroll.Items.Count)
			{
				this.selectedButton = this.scroll.Items[index];
				this.selectedButton.Select(true);
			}
		}
	}
}
