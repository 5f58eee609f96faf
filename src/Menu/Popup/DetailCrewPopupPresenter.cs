/*
 * Opens a crew detail popup. Show instantiates the prefab, opens it, and then calls Init with an
 * action that closes that window. Init fills the view and wires three buttons: skill detail opens
 * a DetailSkillListPopupPresenter over the crew's skills, close closes the window, and lock asks
 * the model to toggle its lock and then redraws the icon.
 */
namespace Marine.Menu.Popup {
	using Marine.Menu.Fleet;
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;

	public class DetailCrewPopupPresenter : PopupPresenterBase {
		[SerializeField]
		private DetailCrewPopupView view;
		[SerializeField]
		private DetailSkillListPopupPresenter skillListPopupPrefab;

		public static void Show(DetailCrewPopupPresenter prefab, CrewModel model, Action completedEvent = null) {

			//乗員の場合
			DetailCrewPopupPresenter popup = Instantiate(prefab);
			// On close, the popup object is destroyed first and only then is completedEvent
			// invoked.
			PopupWindow window = PopupWindowManager.Open(popup, () => {
				GameObject.Destroy(popup.gameObject);
				if (completedEvent != null) {
					completedEvent();
				}
				popup = null;
			});
			popup.Init(model, () => window.Close());
		}

		public void Init(CrewModel model, Action onClose) {
			this.SetBackButtonDisable(true);
			this.view.SetData(model);
			this.view.DetailSkillButton.OnClickAsObservableWithTime().Subscribe(_ => {
				CreateShipDetailSkillPopup(model);
			});
			this.view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => onClose());
			//ロックボタン
			this.view.LockButton.OnClickAsObservableWithTime().Subscribe(_ => {
				// The icon is redrawn from model.IsLock after UpdateLock calls back, so it shows
				// the model's resulting state rather than a local toggle.
				model.UpdateLock(delegate() {
					this.view.UpdateLock(model.IsLock);
				});
			});
		}

		private void CreateShipDetailSkillPopup(CrewModel model) {
			DetailSkillListPopupPresenter popup = Instantiate(skillListPopupPrefab);
			PopupWindow window = PopupWindowManager.Open(popup, () => {
				GameObject.Destroy(popup.gameObject);
			});
			// This crew variant passes true as the second argument, where the parts popup passes
			// false.
			popup.Init(model.SkillModels, true, () => window.Close());
		}
	}
}
