/*
 * Opens the shop popups from static methods that take their prefabs from the singleton instance.
 * The item-list popup is instantiated only after the shop's items have loaded. Shop id 1 uses the
 * ingot prefab, and its close callback destroys the instance. Two paths send a player with
 * purchase rank 0 through an age-confirmation popup before continuing. Pass result, caution and
 * reward popups follow one pattern: open, and on close run the caller's event and then destroy.
 */
using System;
using Marine.Menu.Home;
using Marine.Menu.PurchasePass;
using Marine.Menu.Shop;
using Marine.WebView;
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu
{
	/// <summary>
	/// ポップアップを扱う
	/// </summary>
	public class ShopPopupManager : SingletonMonoBehaviour<ShopPopupManager>
	{
		[SerializeField] ShopItemListPopupPresenter popupPrefab = default;
		[SerializeField] ShopItemListPopupPresenter ingotPopupPrefab = default;
		[SerializeField] PurchaseAgeConfirmPopupPresenter confirmAgePopupPrefab = default;
		[SerializeField] PurchasePassResultPresenter passResultPrefab = default;
		[SerializeField] PurchasePassCautionPresenter passCautionPrefab = default;
		[SerializeField] ReceivePassRewardPresenter passReceivePrefab = default;


		/// <summary>
		/// アイテム購入のポップアップを表示する
		/// </summary>
		/// <param name="shopId">ショップID</param>
		/// <param name="closeEvent">ポップアップを閉じた時に行うイベント</param>
		/// <param name="onEndPurchase">購入終了時に動作するイベント</param>
		public static void ShowItemListPopup(int shopId, Action closeEvent = null, Action onEndPurchase = null)
		{
			ShopModel.Instance.LoadItemList(shopId,
			itemListModel =>
			{
				ShopItemListPopupPresenter itemListPopup = null;
				if (shopId == 1)
				{
					// Shop id 1 is the paid ingot shop and uses its own prefab. Every other id
					// shares popupPrefab.
					itemListPopup = Instantiate(Instance.ingotPopupPrefab);
				}
				else
				{
					itemListPopup = Instantiate(Instance.popupPrefab);
				}

				// The close callback runs on any close, including the one Init's close action
				// triggers, and it destroys the instance before running closeEvent.
				var popup = PopupWindowManager.Open(itemListPopup, () =>
				{
					Destroy(itemListPopup.gameObject);
					closeEvent?.Invoke();
				});

				itemListPopup.Init(itemListModel, () => popup.Close(), onEndPurchase);
			},
			ex =>
			{
				// Level Others shows a network-error popup and calls closeEvent after it is
				// dismissed. Any other level calls closeEvent directly, so the caller is notified
				// either way.
				if (ex.ErrorLevel == VELBEVEX.Network.ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(ex.Message, () =>
					{
						closeEvent?.Invoke();
					});
				}
				else
				{
					closeEvent?.Invoke();
				}
			});
		}

		/// <summary>
		/// インゴットショップを開く
		/// ・年齢制限がかかっているときは、年齢確認ポップアップを経由してインゴットショップポップアップを開く
		/// ・年齢制限がかかっていないときは、直接インゴットショップポップアップを開く
		/// </summary>
		/// <param name="onClose">ポップアップを閉じた時に動作するイベント</param>
		/// <param name="onEndPurchase">インゴットショップでの購入終了時に動作するイベント</param>
		public static void ShowIngotShopPopup(Action onEndPurchase = null, Action onClose = null)
		{
			// Purchase rank 0 shows the age confirmation first. Confirming opens the ingot shop.
			// Cancelling only closes the popup, and onClose is not run.
			if (GameModel.Instance.PlayerModel.PurchaseRank == 0)
			{
				var ageConfirmPopup = Instantiate(Instance.confirmAgePopupPrefab);
				var popup = PopupWindowManager.Open(ageConfirmPopup, () =>
				{
					Destroy(ageConfirmPopup.gameObject);
				});
				var ingotTextModel = ItemManager.Instance.GetItemModel(ImportantItem.IngotTotal);
				ageConfirmPopup.Init(ingotTextModel.Name,
					() =>
					{
						popup.Close();
						// The parameter order differs from ShowItemListPopup: onClose goes into
						// closeEvent and onEndPurchase into onEndPurchase.
						ShowItemListPopup(1, onClose, onEndPurchase);
					},
					() =>
					{
						popup.Close();
					});
			}
			else
			{
				ShowItemListPopup(1, onClose, onEndPurchase);
			}
		}

		/// <summary>
		/// 年齢確認ポップアップを開く
		/// </summary>
		/// <param name="onCompleted">確認が完了した時に動作するイベント</param>
		/// <param name="onCanceled">キャンセルした時に動作するイベント</param>
		public static void ShowAgeConfirmationPopup(Action onCompleted, Action onCanceled)
		{
			// Same rank check as above, but it hands control back through onCompleted or
			// onCanceled. A non-zero rank completes at once without any popup.
			if (GameModel.Instance.PlayerModel.PurchaseRank == 0)
			{
				var ageConfirmPopup = Instantiate(Instance.confirmAgePopupPrefab);
				var popup = PopupWindowManager.Open(ageConfirmPopup, () =>
				{
					Destroy(ageConfirmPopup.gameObject);
				});
				var ingotTextModel = ItemManager.Instance.GetItemModel(ImportantItem.IngotTotal);
				ageConfirmPopup.Init(ingotTextModel.Name,
					() =>
					{
						popup.Close();
						onCompleted();
					},
					() =>
					{
						popup.Close();
						onCanceled();
					});
			}
			else
			{
				onCompleted();
			}
		}

		/// <summary>
		/// 特定商取引法に基づく表示
		/// </summary>
		public static void ShowCommercialLaw()
		{
			var title = TextManager.Get(VELBEVEX.Text.Shop.SpecifiedCommercialTransactionTitle);
			var url = WebViewModel.GetUrl(AccessType.PaymentSpecified);
			var headerLabel = title;
			PopupWindowManager.OpenWebView(url, null, headerLabel);
		}
		
		/// <summary>
		/// パス購入完了画面を表示するポップアップを開く
		/// </summary>
		/// <param name="closeEvent">閉じた時に実行するイベント</param>
		public static void ShowPurchasePassResult(Action closeEvent)
		{
			var resultPopup = Instantiate(Instance.passResultPrefab);
			var popup = PopupWindowManager.Open(resultPopup, () =>
			{
				// closeEvent is invoked without a null check here, so callers must pass one.
				closeEvent();
				Destroy(resultPopup.gameObject);
			});
			// The pass type comes from the id of the purchased pass held in PassModel.
			var passType = (PassType)PassModel.Instance.Player.PurchasedPass.Id;
			resultPopup.Init(passType, () =>
			{
				popup.Close();
			});
		}

		/// <summary>
		/// パス購入の注意画面を表示するポップアップを開く
		/// </summary> 
		/// <param name="closeEvent">閉じた時に実行するイベント</param>
		public static void ShowPurchaseCaution(Action closeEvent = null)
		{
			var cautionPopup = Instantiate(Instance.passCautionPrefab);
			var popup = PopupWindowManager.Open(cautionPopup, () =>
			{
				closeEvent?.Invoke();
				Destroy(cautionPopup.gameObject);
			});
			cautionPopup.Init(PassModel.Instance.Player.PurchasedPass, () =>
			{
				popup.Close();
			});
		}

		/// <summary>
		/// パス報酬受け取り画面を表示するポップアップを開く
		/// </summary>
		/// <param name="closeEvent">閉じた時に実行するイベント</param>
		public static void ShowReceivePassReward(Action closeEvent)
		{
			var receivePopup = Instantiate(Instance.passReceivePrefab);
			var popup = PopupWindowManager.Open(receivePopup, () =>
			{
				closeEvent?.Invoke();
				Destroy(receivePopup.gameObject);
			});
			receivePopup.Init(HomeModel.Instance.PurchasedPassModel, () =>
			{
				popup.Close();

			});
		}
	}
}
