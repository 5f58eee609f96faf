/*
 * Opens a popup listing ships as scrollable icons, and a long press on an icon opens that ship's
 * detail popup. Show instantiates the prefab and fills it through Init. It then registers the
 * popup with PopupWindowManager along with a callback that destroys the instance. Last, it routes
 * the cancel button to closing that window.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Popup;


namespace Marine.Menu.Tree.Popup
{
	public class TreeReleasePopupPresenter : PopupPresenterBase
	{
		[SerializeField]
		private TreeReleasePopupView view;
		[SerializeField]
		private DetailShipPopupPresenter detailPrefab;
		[SerializeField]
		private ShipIconMiniButton shipIconPrefab;
		private ScrollAssistant<ShipIconMiniButton> scroll = new ScrollAssistant<ShipIconMiniButton>();

		public static void Show(TreeReleasePopupPresenter prefab, ShipModel[] ships)
		{
			var popup = Instantiate(prefab);
			popup.Init(ships);
			var window = PopupWindowManager.Open(popup, () => {
				Destroy(popup.gameObject);
				popup = null;
			});
			// This is wired after Open because the close action needs the window that Open
			// returns.
			popup.SetCloseObserver(() => window.Close());
		}

		public virtual void Init(ShipModel[] ships)
		{
			scroll.Init(view.Scroll, shipIconPrefab, true);

			scroll.Load(ships.Length, (item, index) => {
				var model = ships[index];
				item.Create();
				item.Get.Init(model);
				item.SetLongPressObserver(() => {
					DetailShipPopupPresenter.Show(detailPrefab, model, null);
				});
			});
		}

		public void SetCloseObserver(Action onClick) {
			view.CancelButton.OnClickAsObservable()
				.Subscribe(x => onClick());
		}
	}
}
