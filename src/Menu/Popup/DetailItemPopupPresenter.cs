/*
 * Shows an item detail popup. Show asks ItemManager to load the item's detail, and only in its
 * callback creates the popup, fills the name, description and icon, opens the window and binds the
 * close button to closing it. Closing the window destroys the instance.
 */
namespace Marine.Menu.Popup {
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;

	using System;

	public class DetailItemPopupPresenter : PopupPresenterBase {
		[SerializeField]
		private DetailItemPopupView view;


		public static void Show(DetailItemPopupPresenter prefab, ItemModel model) {
			SingletonClass<ItemManager>.Instance.LoadDetail(model, new Action(() => {
				DetailItemPopupPresenter presenter = Instantiate<DetailItemPopupPresenter>(prefab);
				presenter.SetData(model);
				PopupWindow window = PopupWindowManager.Open(presenter, () => {
					GameObject.Destroy(presenter.gameObject);
					presenter = null;
				});
				// The close observer is attached after Open because it captures the window that
				// Open returns.
				presenter.SetCloseObserver(() => window.Close());
			}));
		}

		public void SetData(ItemModel model) {
			this.SetBackButtonDisable(true);
			this.view.ItemName.text = model.Name;
			this.view.Description.text = model.Description;
			this.view.SetImage(model.Icon);
		}

		public void SetCloseObserver(Action onClick) {
			this.view.CloseButton.OnClickAsObservable().Subscribe(_ => onClick());
		}
	}
}
