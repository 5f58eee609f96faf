/*
 * Shows a friend's detail popup. Create waits for the friend's detail to load, then creates the
 * popup, opens it through PopupWindowManager, and finally calls Init with a close action tied to
 * that window. Init fills the view and wires its buttons. Request and remove each ask for
 * confirmation first, then run a load on the model or on FriendModelManager, then show a result
 * dialog whose dismissal closes this popup. Closing the window destroys the instance before
 * onCompleted runs.
 */
namespace Marine.Menu {
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;

	using System;
	using Marine.Menu.Popup;

	public class DetailFriendPopupPresenter : PopupPresenterBase {
		[SerializeField]
		private DetailFriendPopupView view;

		/// <summary>
		/// Nothing is instantiated until LoadDetail calls back, so the popup only ever appears with
		/// the friend's detail already loaded.
		/// </summary>
		public static void Create(DetailFriendPopupPresenter prefab, FriendModel model, DetailFriendPopupType type, Action onCompleted = null, bool isDisableBackButton = false) {
			model.LoadDetail(() => {
				DetailFriendPopupPresenter popup = Instantiate(prefab);
				popup.SetBackButtonDisable(isDisableBackButton);
				PopupWindow window = PopupWindowManager.Open(popup, () => {
					GameObject.Destroy(popup.gameObject);
					popup = null;
					if (onCompleted != null) {
						onCompleted();
					}
				});
				// Init runs after Open because its close action captures the window returned by
				// Open.
				popup.Init(model, type, () => window.Close());
			});
		}

		public void Init(FriendModel model, DetailFriendPopupType type, Action onClose) {
			this.SetBackButtonDisable(true);

			// When the friend code equals the player's own code, the type is forced to CloseOnly,
			// so the player's own entry never offers request or remove.
			if (model.FriendCode == SingletonClass<GameModel>.Instance.PlayerModel.Code) {
				type = DetailFriendPopupType.CloseOnly;
			}

			this.view.SetData(model, type);
			this.view.RequestButton.OnClickAsObservableWithTime().Subscribe(x => {
				string title = "戦友申請";
				string message = string.Format("{0}さんに\n戦友申請を送りますか？", model.Name);
				string result = "戦友申請を送りました";
				PopupWindowManager.OpenSelect(title, message, delegate{
						// OKならreq送る
						model.LoadRequest(() => {
							PopupWindowManager.Open(title, result, () => onClose());
						});
					}
				);
			});

			this.view.RemoveButton.OnClickAsObservableWithTime().Subscribe(x => {
				string title = "戦友解除";
				string message = string.Format("{0}さんの\n戦友登録を解除しますか？", model.Name);
				string result = "戦友登録を解除しました";
				PopupWindowManager.OpenSelect(title, message, delegate {
					SingletonClass<FriendModelManager>.Instance.LoadRemove(model, delegate {
						PopupWindowManager.Open(title, result, () => onClose());
					});
				});
			});

			this.view.CloseButton.OnClickAsObservableWithTime().Subscribe(x => {
				onClose();
			});
			this.view.CloseButton2.OnClickAsObservableWithTime().Subscribe(x => {
				onClose();
			});
		}
	}
}
