/*
 * Drives the purchase confirmation popup. Init stores the player and item data, draws them through
 * the view and wires the close button, and SetObservable wires the purchase button. Refresh works
 * out whether the player holds enough of the item's cost currency, then sets the announcement, the
 * button label and the button state to match. The click handler reads the shortage flag when
 * clicked, so it follows the latest Refresh. For ingot costs it goes through an age confirmation
 * to the ingot shop and refreshes again once that shop closes. Init must run before SetObservable,
 * because the handler uses the stored item data.
 */
namespace Marine.Menu.Shop
{
	using UnityEngine;
	using UniRx;

	/// <summary>購入確認ポップアップのPresenter</summary>
	public class PurchaseConfirmPopupPresenter : PopupPresenterBase
	{
		[SerializeField] private PurchaseConfirmPopupView view = null;

		// 足りていないか
		private bool isShortage = false;
		/// <summary>
		/// Kept from Init so the purchase-button handler can rerun Refresh with the same data after
		/// the ingot shop closes.
		/// </summary>
		private ShopItemModel.PlayerData playerData;
		private ShopItemModel.ShopItemData itemData;


		/// <summary>初期設定</summary>
		/// <param name="player">プレイヤーの持っているアイテム</param>
		/// <param name="item">アイテム情報</param>
		/// <param name="closeEvent">閉じる時の実行</param>
		public void Init(ShopItemModel.PlayerData player, ShopItemModel.ShopItemData item, System.Action closeEvent)
		{
			this.playerData = player;
			this.itemData = item;

			this.Refresh(player, item);

			// イベント設定
			this.view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => closeEvent());
		}


		/// <summary>値段を参照して値段の計算・表示</summary>
		/// <param name="player">player情報</param>
		public void Refresh(ShopItemModel.PlayerData player, ShopItemModel.ShopItemData item)
		{
			// 表示更新
			this.view.SetData(player, item);
			// Re-enabled on every refresh because the shortage branch below may disable it;
			// without this, a refresh after the player tops up would leave the button off.
			this.view.PurchaseButton.Enable = true;

			// 足りていないか
			this.isShortage = player.GetPossessionCost(item.CostType) < item.Cost;

			// 足りていなければ「足りない」の文章、足りていれば「本当に購入しますか？」の文章
			if(!this.isShortage)
			{
				this.view.Announce.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Shop.ConfirmAnnounce);
				this.view.PurchaseButtonText.text = "はい";
			}
			else
			{
				this.view.Announce.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Shop.ConfirmShortageAnnounce), item.CostName);
				
				// どのコストタイプで足りないかで表示を変更
				switch(item.CostType)
				{
					// Ingot costs keep the button enabled and relabel it as a prompt to get more,
					// since the click handler sends these types to the ingot shop; every other
					// cost type just disables the button.
					case CostType.ChargeIngot:
					case CostType.AllIngot:
						this.view.PurchaseButtonText.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Shop.PurchaseShortageCost), item.CostName);
						break;
					default:
						this.view.PurchaseButton.Enable = false;
						break;
				}
			}
		}
		

		/// <summary>イベント設定</summary>
		/// <param name="completeEvent">決定した際の動作</param>
		/// <param name="refreshEvent">ショップ画面を再作成する際の動作</param>
		public void SetObservable(System.Action completeEvent, System.Action refreshEvent)
		{
			// ボタン押下
			this.view.PurchaseButton.OnClickAsObservable().Subscribe(x =>
			{
				// 足りていれば購入
				if(!this.isShortage)
				{
					completeEvent();
				}
				else
				{
					switch(this.itemData.CostType)
					{
						case CostType.ChargeIngot:
						case CostType.AllIngot:
							ShopPopupManager.ShowAgeConfirmationPopup(() =>
							{
								ShopPopupManager.ShowIngotShopPopup(()=>
								{
									// インショップを閉じた後に表示を更新
									refreshEvent();
									this.Refresh(this.playerData, this.itemData);
								}, null);
							},
							() => {});
							break;
						// 交換ポイントが足りない
						case CostType.ExchangePoint:
							PopupWindowManager.Open("購入不可", string.Format("{0}が不足しています", this.itemData.CostName), null, false);
							break;
						// その他
						default:
							PopupWindowManager.Open("購入不可", string.Format("{0}が不足しています", this.itemData.CostName), null, false);
							break;
					}
				}
			});
		}
	}
}
