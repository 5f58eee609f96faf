/*
 * Base presenter for a factory menu screen. Subclasses supply the list items, labels, popup
 * contents and the server calls, and this class wires the OK and Ready buttons to popups and
 * returns to the dock scene after a job completes. OnAwake must run before OnInitialize, because
 * it sets labels, subscribes the buttons and initializes the sort state whose filter data
 * OnInitialize later reads. Each popup is instantiated from a prefab, opened as a window and
 * destroyed from the window's close callback.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;
	using DG.Tweening;
	using VELBEVEX.Text;
	using System;

	public abstract class FactoryBasePresenter : MonoBehaviour
	{
		[SerializeField] protected FactoryBaseView view;
		[SerializeField] protected FactoryConfirmPopupPresenter confirmPopup;
		[SerializeField] protected FactoryReadyPopupPresenter readyPopup;

		protected int selected;

		protected abstract void OnAwakeBranch();
		protected abstract void CreateScrollItem(ListFilterData data);
		protected abstract void InitLabel();
		protected abstract void ShowConfirmPopupSub(FactoryConfirmPopupPresenter popup, Action onOk, Action onClose);
		protected abstract void ShowReadyPopupSub(FactoryReadyPopupPresenter popup, Action<Shortcut, int> onOk, Action onClose);
		protected abstract void DoFactory(ConnectCompletedDelegate completedEvent);
		protected abstract void DoFactoryReady(Shortcut shortcut, int blueprintId, ConnectCompletedDelegate completedEvent);

		protected abstract string DockSceneName { get; }

		/// <summary>
		/// Labels and button subscriptions come first. The sort status then gets the default filter
		/// and a callback that rebuilds the scroll list whenever the filter changes, and the
		/// subclass hook runs last.
		/// </summary>
		public void OnAwake()
		{
			InitLabel();
			SetButtonObserver();

			view.SortStatus.Init(this.ToString(), this.GetDefaultFilterData(), (data) => { CreateScrollItem(data); }, true);
			OnAwakeBranch();
		}

		public void OnInitialize()
		{
			CreateScrollItem(view.SortStatus.FilterData);
		}

		/// <summary>
		/// Resets the filter, then sorts by capability with ID as the tie-breaker, highest first.
		/// </summary>
		public ListFilterData GetDefaultFilterData()
		{
			ListFilterData filterData;
			filterData = new ListFilterData();
			filterData.ResetFilter();
			filterData.sortTypeMain = SortType.Capability;
			filterData.sortTypeSub = SortType.ID;
			filterData.sortOrder = SortingOrderType.Descending;
			return filterData;
		}

		/// <summary>
		/// A null blueprint disables both buttons. Otherwise OK turns on when num is at least the
		/// needed quantity, and Ready also needs the held count of the blueprint's shortcut item to
		/// reach its required quantity. Example: needItem.Quantity 3 and num 5 enable OK, but
		/// holding 1 shortcut item against a need of 2 leaves Ready off.
		/// </summary>
		public void SetButtonEnable(FactoryBlueprintModel blueprint, ItemModel needItem, int num)
		{
			if (blueprint == null)
			{
				view.FactoryButtons.OkButton.enabled = false;
				view.FactoryButtons.ReadyButton.enabled = false;

				return;
			}

			if(needItem.Quantity <= num)
			{
				view.FactoryButtons.OkButton.Enable = true;

				ItemModel shortcutModel = blueprint.GetShortcutItem();

				ItemModel currentMaterial = SingletonClass<ItemManager>.Instance.GetItemModel(shortcutModel.Type, shortcutModel.Id);

				view.FactoryButtons.ReadyButton.Enable = currentMaterial.Quantity >= shortcutModel.Quantity;
			}
			else
			{
				view.FactoryButtons.OkButton.Enable = false;
				view.FactoryButtons.ReadyButton.Enable = false;
			}
		}

		public void SetButtonObserver()
		{
			var readyButton = view.FactoryButtons.ReadyButton;
			var okButton = view.FactoryButtons.OkButton;

			// Ready opens its popup only while OK is enabled; otherwise it shows the shared
			// factory error text.
			readyButton.Button().OnClickAsObservableWithTime().Subscribe(_ =>
			{
				if (!okButton.Enable)
				{
					string text = TextManager.Get(Factory.ErrorText);
					PopupWindowManager.Error(text);
				}
				else
				{
					if (readyButton.Enable)
					{
						ShowReadyPopup();
					}
					else
					{
						ShowReadyPopup();
					}
				}
			});

			okButton.Button().OnClickAsObservableWithTime().Subscribe(_ =>
			{
				if (okButton.Enable)
				{
					ShowConfirmPopup();
				}
				else
				{
					string text = TextManager.Get(Factory.ErrorText);
					PopupWindowManager.Error(text);
				}
			});
		}

		/// <summary>
		/// Closing the window triggers the destroy callback passed to Open. On OK the window closes
		/// before DoFactory runs, and the dock scene loads only from DoFactory's completion
		/// callback.
		/// </summary>
		public void ShowConfirmPopup()
		{
			FactoryConfirmPopupPresenter popup = Instantiate(confirmPopup);

			PopupWindow window = PopupWindowManager.Open(popup, () => 
			{
				Destroy(popup.gameObject);
			});

			this.ShowConfirmPopupSub(popup, () =>
			{
				window.Close();

				DoFactory(() => 
				{
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(DockSceneName, null, null, false, TransitionType.Loading);
				});
			}, () =>
			{
				window.Close();
			});
		}

		public void ShowReadyPopup()
		{
			FactoryReadyPopupPresenter popup = Instantiate(readyPopup);

			PopupWindow window = PopupWindowManager.Open(popup, () =>
			{
				Destroy(popup.gameObject);
			});

			// Here DoFactoryReady starts before the window closes, and the scene change still
			// waits for its completion.
			this.ShowReadyPopupSub(popup, (shortcut, blueprintId) =>
			{
				this.DoFactoryReady(shortcut, blueprintId, () =>
				{
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(DockSceneName, null, null, false, TransitionType.Loading);
				});

				window.Close();
			},() =>
			{
				window.Close();
			});
		}

		/// <summary>
		/// False when the item manager has no model for the blueprint or holds zero of it.
		/// </summary>
		public bool IsHaveBlueprint(ItemModel blueprint)
		{
			var model = SingletonClass<ItemManager>.Instance.GetItemModel(blueprint.Type, blueprint.Id);
			return (model != null && model.Quantity > 0);
		}
	}
}
