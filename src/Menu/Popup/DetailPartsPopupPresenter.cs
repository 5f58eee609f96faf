/*
 * Opens a parts detail popup. Show instantiates the prefab, opens it, and calls Init with an
 * action that closes the window. Init fills the view and wires three buttons: skill detail opens a
 * skill list over the part's skills, close closes the window, and lock asks the model to toggle
 * its lock and then redraws the icon.
 */
namespace Marine.Menu.Popup {
	using Marine.Menu.Fleet;
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;

	public class DetailPartsPopupPresenter : PopupPresenterBase {
		[SerializeField]
		private DetailPartsPopupView view;
		[SerializeField]
		private DetailSkillListPopupPresenter skillListPopupPrefab;

		public static void Show(DetailPartsPopupPresenter prefab, PartsModel model, Action completedEvent = null) {

			//部品の場合
			DetailPartsPopupPresenter popup = Instantiate(prefab);
			// On close, the popup object is destroyed first and then completedEvent runs.
			PopupWindow window = PopupWindowManager.Open(popup, () => {
				GameObject.Destroy(popup.gameObject);
				if (completedEvent != null) {
					completedEvent();
				}
				popup = null;
			});
			popup.Init(model, () => window.Close());

			
		}

		public void Init(PartsModel model, Action onClose) {
			this.view.SetData(model);
			this.view.DetailSkillButton.OnClickAsObservableWithTime().Subscribe(_ => {
				CreateShipDetailSkillPopup(model);
			});
			this.view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => onClose());
			//ロックボタン
			this.view.LockButton.OnClickAsObservableWithTime().Subscribe(_ => {
				// After UpdateLock calls back, the icon is redrawn from model.IsLock so it matches
				// the model's state.
				model.UpdateLock(delegate () {
					this.view.UpdateLock(model.IsLock);
				});
			});
		}

		private void CreateShipDetailSkillPopup(PartsModel model) {
			DetailSkillListPopupPresenter popup = Instantiate(skillListPopupPrefab);
			PopupWindow window = PopupWindowManager.Open(popup, () => {
				GameObject.Destroy(popup.gameObject);
			});
			// This parts variant passes false as the second argument, where the crew popup passes
			// true.
			popup.Init(model.SkillModels, false, () => window.Close());
		}
	}
}
