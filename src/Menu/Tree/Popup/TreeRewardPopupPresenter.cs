/*
 * Opens a popup showing one ship's icon and name, and a long press on the icon opens its detail
 * popup. Show builds and initializes the instance, then opens it through PopupWindowManager with a
 * callback that destroys it. It then binds the close button to close the window and afterwards
 * invoke the caller's onClose.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Popup;


namespace Marine.Menu.Tree.Popup
{
	public class TreeRewardPopupPresenter : PopupPresenterBase
	{
		[SerializeField]
		private TreeRewardPopupView view;
		[SerializeField]
		private DetailShipPopupPresenter detailPrefab;
		[SerializeField]
		private ShipIconMiniButton shipIconPrefab;

		public static void Show(TreeRewardPopupPresenter prefab, ShipModel model, Action onClose)
		{
			var popup = Instantiate(prefab);
			popup.Init(model);
			var window = PopupWindowManager.Open(popup, () => {
				Destroy(popup.gameObject);
				popup = null;
			});
			popup.SetCloseObserver(
				() => {
					window.Close();
					onClose();
				}
			);
		}

		public virtual void Init(ShipModel model)
		{
			// Passing false keeps the icon's local layout when it is parented under ShipBase.
			var shipIcon = Instantiate(shipIconPrefab, view.ShipBase, false);
			shipIcon.Create();
			shipIcon.Get.Init(model);
			shipIcon.SetLongPressObserver(() => {
				DetailShipPopupPresenter.Show(detailPrefab, model, null);
			});

			view.ShipName.text = model.Name;
		}

		public void SetCloseObserver(Action onClick) {
			view.CloseButton.OnClickAsObservable()
				.Subscribe(x => onClick());
		}
	}
}
