/*
 * Opens a ship detail popup. Show instantiates the prefab, opens it, and calls Init with a close
 * action bound to the window. Init resets the tab, fills the view, and puts the status graph on
 * this popup's canvas and "Popup" layer in green. It then wires the buttons for close, skill
 * detail (a DetailShipSkillPopupPresenter), parameter info (a DetailParamerterPopupPresenter) and
 * lock. Renaming happens when the name field's edit ends: the text is trimmed and capped, then
 * either sent through model.Rename or rejected with a warning.
 */
namespace Marine.Menu.Popup {

	using Marine.Menu.Fleet;
	using System;
	using UnityEngine;
	using VELBEVEX.Text;
	using UnityEngine.UI;
	using UniRx;
	using System.Collections.Generic;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using DG.Tweening;

	public class DetailShipPopupPresenter : PopupPresenterBase {
		/// <summary>
		/// The maximum number of characters kept in a ship name after leading spaces are stripped.
		/// </summary>
		private const int NameLimit = 10;
		[SerializeField]
		private DetailShipPopupView view;
		[SerializeField]
		private DetailParamerterPopupPresenter shipDetailParameterPopupPrefab;		
		[SerializeField]
		private DetailShipSkillPopupPresenter shipDetailSkillPopupPrefab;

		public static void Show(DetailShipPopupPresenter prefab, ShipModel model, Action completedEvent = null) {
			
			//艦船の場合
			DetailShipPopupPresenter popup = Instantiate(prefab);
			PopupWindow window = PopupWindowManager.Open(popup, () => {
				GameObject.Destroy(popup.gameObject);
				if (completedEvent != null) {
					completedEvent();
				}
				popup = null;
			});
			popup.Init(model, () => window.Close());
		}

		public void Init(ShipModel model, Action onClose) {
			this.SetBackButtonDisable(true);

			// Starts the tab control at index 0 before the data is filled in.
			this.view.Tab.OnStart<UnityEngine.MonoBehaviour>(0, null);
			this.view.SetData(model, this.Canvas);
			this.view.GraphManager.SetLayer(this.Canvas, "Popup");
			this.view.GraphManager.SetGameObjectLayer("Popup");
			this.view.GraphManager.SetColor(GraphManager.ColorStyle.Green);

			this.view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => {onClose();});
			this.view.SkillDetailButton.OnClickAsObservableWithTime().Subscribe(_ => {
				CreateShipDetailSkillPopup(model);
			});
			this.view.ParamInfoButton.OnClickAsObservableWithTime().Subscribe(_ => {
				DetailParamerterPopupPresenter.Show(model, this.shipDetailParameterPopupPrefab);
			});
			this.view.NameInputField.OnEndEditAsObservable().Subscribe(text => {
				while (text.IndexOf(' ') == 0 || text.IndexOf('　') == 0) {
					text = text.Substring(1);
				}
				if (text.Length > DetailShipPopupPresenter.NameLimit) {
					text = text.Remove(DetailShipPopupPresenter.NameLimit);
				}

				this.view.NameInputField.text = text;

				if (text != model.Name) {
					if (!string.IsNullOrEmpty(text)) {
						model.Rename(text, () => {
							this.view.UpdateName(model.Name);
						});
					} else {
						string message = TextManager.Get(VELBEVEX.Text.Fleet.NameEditWarning);
						PopupWindowManager.Warning(message, () => {
							this.view.NameInputField.text = model.Name;
						});
					}
				}
			});
			// Focuses the name field so the player can start editing.
			this.view.NameEditButton.OnClickAsObservableWithTime().Subscribe(_ => {
				this.view.NameInputField.ActivateInputField();
			});
			//ロックボタン
			this.view.LockButton.OnClickAsObservableWithTime().Subscribe(_ => {
				model.UpdateLock(delegate() {
					this.view.UpdateLock(model.IsLock);
				});
			});
		}

		/// <summary>
		/// Opens the ship's skill detail popup and destroys it when its window closes.
		/// </summary>
		private void CreateShipDetailSkillPopup(ShipModel model) {
			DetailShipSkillPopupPresenter popup = Instantiate(this.shipDetailSkillPopupPrefab);
			PopupWindow window = PopupWindowManager.Open(popup, () => {
				GameObject.Destroy(popup.gameObject);
				popup = null;
			});
			popup.Init(model, () => window.Close());
		}
	}
}
