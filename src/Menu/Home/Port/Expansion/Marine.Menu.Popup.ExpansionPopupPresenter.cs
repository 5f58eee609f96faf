/*
 * Opens the popups around one facility's expansion. The shortcut flow first checks for completion,
 * then pays with a ticket if one is held, else with ingots when HasShortcutIngot is true, and
 * otherwise opens an ingot-purchase prompt. The material confirmation either starts the rebuild
 * itself or leaves the OK action to the caller. Each popup is instantiated from a serialized
 * prefab and destroyed in its window's close callback. Server requests go to HomePortModel when it
 * is active and to TownModel otherwise. Initialize must run first, because every flow reads the
 * stored facility model.
 */
namespace Marine.Menu.Home.Port.Expansion
{
	using System;
	using System.Collections.Generic;

	using UnityEngine;

	using UnityEngine.UI;

	using VELBEVEX.Text;
	using VELBEVEX.Network;

	using DG.Tweening;

	/// <summary>
	/// Expansion popup presenter.
	/// </summary>
	public class ExpansionPopupPresenter : MonoBehaviour
	{
		[SerializeField]
		private UseChargeItemPopupPresenter originUseChargePopup;
		[SerializeField]
		private Marine.Menu.Popup.ConfirmIngotPurchasePopupPresenter originLackPopup;
		[SerializeField]
		private Marine.Menu.Home.Port.Expansion.Popup.ConfirmConsumeMaterialPopupPresenter confirmConsumeMaterialPopup;
		[SerializeField]
		private LackMaterialPopup lackMaterialPopup;

		/// <summary>
		/// Shared by every flow below; its Rebuild data supplies the shortcut ticket, the ingot
		/// cost and the primary material list.
		/// </summary>
		private FacilityModel facilityModel;

		public void Initialize(FacilityModel model)
		{
			this.facilityModel = model;
		}

		//************************************************************

		#region #02 ShortcutPopup

		/// <summary>
		/// Open Shortcut Popup.
		/// </summary>
		/// <param name="onShortcutCompleted">On shortcut completed.</param>
		public void OpenShortcutPopup(Action onShortcutCompleted)
		{
			// 拡張完了である場合、"拡張は完了しています"ダイアログを開く
			if (this.facilityModel.IsExpansionCompleted ()) {
				// The already-completed warning is handed onShortcutCompleted as its callback, so
				// the caller's completion handler is still wired for a facility that has already
				// finished.
				PopupWindowManager.Open (TextManager.Get (Error.WarningTitle), "拡張は完了しています", () => onShortcutCompleted(), false);
				return;
			}

			// Check the shortcut ticket and ingot.
			bool hasTicket = this.facilityModel.HasShortcutTicket();
			// Both flags are read before branching, and the ticket wins when both are true. The
			// lack popup gets the full ShortcutIngot cost, not the difference from the current
			// stock.
			bool hasIngot = this.facilityModel.HasShortcutIngot();

			// Ingotが不足している場合＞Ingot不足アラートを上げる
			if (hasTicket) {
				this.OpenUseChargeItemPopup (true, onShortcutCompleted);
			} else if( hasIngot ){
				this.OpenUseChargeItemPopup (false, onShortcutCompleted);
			}else{
				// Ingot不足アラート
				OpenLackIngotPopup( this.facilityModel.Rebuild.ShortcutIngot );
			}
		}

		#endregion

		//************************************************************

		#region #02 Confirm Consume Material Popup.

		/// <summary>
		/// Opens the confirm consume material popup for expansion.
		/// </summary>
		/// <param name="onConfirmOKClicked">On confirm Ok clicked.</param>
		public void OpenConfirmConsumeMaterialPopupForExpansion(
			Action onConfirmOKClicked
		)
		{
			// Confirm popup present.
			var popup = Instantiate<Marine.Menu.Home.Port.Expansion.Popup.ConfirmConsumeMaterialPopupPresenter> (
				this.confirmConsumeMaterialPopup
			);

			// popupをDestroyしない場合、閉じる時にローカルの画像兵器品が削除されない.
			var window = PopupWindowManager.Open (popup, () => Destroy(popup.gameObject));

			//********************************************

			Action<NetworkException> errorEvent = ex => {
				// Errors at level Others show the server message, and that dialog's callback then
				// either logs out (for the two facility-level codes) or closes this popup. Errors
				// at any other level close the popup directly, with no message.
				if (ex.ErrorLevel == ErrorLevel.Others) {
					PopupWindowManager.NetworkError (
						ex.Message,
						() =>
						{
							switch ((NetworkResultCode)ex.ErrorId)
							{
							// These two codes end the session through GameManager.Logout instead
							// of returning the player to the popup.
							case NetworkResultCode.TownFacilityLevelLimited:
							case NetworkResultCode.TownInvalidFacilityLevel:
								GameManager.Logout();
								break;
							default:
								window.Close();
								break;
							}
						}
					);
					return;
				}
				window.Close();
			};

			//********************************************
			// 確認ポップアップをOpenする.
			var materialList = this.facilityModel.Rebuild.PrimaryMaterialList;
			// OK starts the rebuild with the Normal shortcut state and calls onConfirmOKClicked
			// only from the success callback. This method does not close the window on success.
			// Cancel closes the window, and its destroy callback removes the instance.
			popup.Setup (
				materialList, 
				this.facilityModel.Name,
				() => {

					// The same request with the same arguments goes to TownModel when the home
					// port model is not active.
					if (HomePortModel.Instance.IsActive) {
						HomePortModel.Instance.FacilityRebuildStart (
							this.facilityModel.Id,
							FacilityModel.RebuildShortcutState.Normal,
							() => onConfirmOKClicked(),
							ex => errorEvent(ex)
						);
					} else {
						TownModel.Instance.FacilityRebuildStart (
							this.facilityModel.Id,
							FacilityModel.RebuildShortcutState.Normal,
							() => onConfirmOKClicked(),
							ex => errorEvent(ex)
						);
					}

				},
				() => {
					window.Close();
				}
			);
		}

		/// <summary>
		/// Opens the confirm consume material popup for shortcut.
		/// </summary>
		/// <param name="onConfirmOKClicked">On confirm Ok clicked.</param>
		public void OpenConfirmConsumeMaterialPopupForShortcut(
			Action onConfirmOKClicked
		)
		{

			// Confirm popup present.
			var popup = Instantiate<Marine.Menu.Home.Port.Expansion.Popup.ConfirmConsumeMaterialPopupPresenter> (
				this.confirmConsumeMaterialPopup
			);

			// popupをDestroyしない場合、閉じる時にローカルの画像兵器品が削除されない.
			var window = PopupWindowManager.Open (popup, () => Destroy(popup.gameObject));

			// ******************************

			// Open Popup Message.
			var materialList = this.facilityModel.Rebuild.PrimaryMaterialList;
			// Unlike the expansion variant, OK sends no request here. The caller's
			// onConfirmOKClicked decides what happens next and the window stays open, while cancel
			// closes it.
			popup.Setup (
				materialList, 
				this.facilityModel.Name,
				() => {
					onConfirmOKClicked();
				},
				() => {
					window.Close ();
				}
			);
		}

		#endregion

		//********************************************
	
		/// <summary>
		/// Open Use Charge Item Popup.
		/// </summary>
		/// <param name="isTicket">If set to <c>true</c> is ticket.</param>
		/// <param name="onShortcutCompleted">On shortcut completed.</param>
		private void OpenUseChargeItemPopup(
			bool isTicket, 
			Action onShortcutCompleted 
		)
		{
			// Same pattern as the confirmation popups: instantiate from the prefab, and destroy
			// the instance from the window's close callback.
			var popup = Instantiate<UseChargeItemPopupPresenter>(this.originUseChargePopup);
			PopupWindow window = PopupWindowManager.Open (popup, () => Destroy (popup.gameObject));

			ItemModel useItem = null;
			int itemCount = 0;

			// The ticket path consumes exactly one ticket item. The ingot path shows the
			// total-ingot item with the facility's ShortcutIngot cost as its count.
			if (isTicket) {
				var ticketModel = this.facilityModel.Rebuild.ShortcutTicket;
				useItem = ItemManager.Instance.GetItemModel (ticketModel.Type, ticketModel.Id);
				itemCount = 1;
			} else {
				useItem = ItemManager.Instance.GetItemModel (ImportantItem.IngotTotal);
				itemCount = this.facilityModel.Rebuild.ShortcutIngot;
			}

			// The state passed to FacilityRebuildStart follows the chosen payment: NoConfirm with
			// a ticket, NoConfirmIngot with ingots.
			var state =  isTicket ? FacilityModel.RebuildShortcutState.NoConfirm :  FacilityModel.RebuildShortcutState.NoConfirmIngot;

			// Same rule as in the expansion confirmation, but it closes this charge-item window.
			Action<NetworkException> errorEvent = ex => {
				if (ex.ErrorLevel == ErrorLevel.Others) {
					PopupWindowManager.NetworkError (
						ex.Message,
						() =>
						{
							switch ((NetworkResultCode)ex.ErrorId)
							{
							case NetworkResultCode.TownFacilityLevelLimited:
							case NetworkResultCode.TownInvalidFacilityLevel:
								GameManager.Logout();
								break;
							default:
								window.Close();
								break;
							}
						}
					);
					return;
				}
				window.Close();
			};

			// OK checks completion again at click time, so a facility that finished while this
			// popup was open gets the warning instead of a request. The window then closes from
			// the warning's callback.
			popup.Setup (
				"今すぐ完成!", "レベルアップを完了させます。",
				useItem, 
				itemCount,
				() => {
					// 完了ができない場合警告ダイアログ表示.
					if (this.facilityModel.IsExpansionCompleted ()) {
						PopupWindowManager.Open (TextManager.Get (Error.WarningTitle), "拡張は完了しています", () => window.Close(), false);
						return;
					}
					if (HomePortModel.Instance.IsActive) {					
						// Home Port施設とTown施設で処理を分ける.
						HomePortModel.Instance.FacilityRebuildStart (
							this.facilityModel.Id,
							state,
							() => {
								// On success, the caller's callback runs before the window closes,
								// in both the home-port branch and the town branch.
								onShortcutCompleted();
								window.Close();
							},
							ex => errorEvent(ex)
						);
					} else {
						TownModel.Instance.FacilityRebuildStart (
							this.facilityModel.Id,
							state,
							() => { onShortcutCompleted();window.Close();},
							ex => errorEvent(ex)
						);
					}
				},             
				() => window.Close()
			);
		}
		#region #03 Expansion Lack Popup For Open

		/// <summary>
		/// Open Lack Material Popup.
		/// </summary>
		/// <param name="lackItemList">Lack item list.</param>
		/// <param name="onClose">On close.</param>
		public void OpenLackMaterialPopup(List<ItemModel> lackItemList, Action onClose)
		{
			// onClose is tied to the window's close callback, not to the popup's button, and it
			// runs after the instance has been destroyed.
			LackMaterialPopup popup = Instantiate (this.lackMaterialPopup);
			PopupWindow window = PopupWindowManager.Open (popup, () =>
				{
					Destroy (popup.gameObject);
					onClose ();
				}
			);

			// The popup's own close action is routed through the window, so the
			// destroy-and-onClose callback above is the single close path.
			popup.Setup (lackItemList, () => window.Close());
		}

		/// <summary>
		/// Open Lack Ingot Popup.
		/// </summary>
		/// <param name="needIngot">Need ingot.</param>
		public void OpenLackIngotPopup(int needIngot)
		{
			// Unlike the other popups, this one is built by the purchase presenter's static Create
			// instead of being instantiated and opened here.
			Marine.Menu.Popup.ConfirmIngotPurchasePopupPresenter.Create(
				this.originLackPopup,
				needIngot,
				null,
				false
			);
		}
		#endregion

	}
}
