/*
 * Draws the shop list header: the shop name, the held-currency panel that fits the shop type, and
 * a notice when the shop has no items. UpdateIngot rewrites only the two ingot counts, taking them
 * from ItemManager instead of the model.
 */
namespace Marine.Menu.Shop
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>ショップアイテム追加型ポップアップのView</summary>
	public class ShopItemListPopupView : MonoBehaviour
	{
		[SerializeField] private Text shopName = null;		/// <summary>shop名</summary>
		[SerializeField] private Text chargeIngot = null;	/// <summary>所持有償イン</summary>
		[SerializeField] private Text freeIngot = null;		/// <summary>所持無償イン</summary>
		[SerializeField] private ScrollRect scroll = null;	/// <summary>スクロールビュー</summary>
		[SerializeField] private Button closeButton = null;	/// <summary>クローズボタン</summary>
		[SerializeField] private Text noneText = null;		/// <summary>アイテム0個文言</summary>
		/// <summary>
		/// Icon and count of the exchange currency panel; their parent is shown only for
		/// exchange-point shops.
		/// </summary>
		[SerializeField] private Image possessionIcon = null;	/// <summary>所持通貨アイコン</summary>
		[SerializeField] private Text possessionNum = null;	/// <summary>所持通貨数</summary>
		[SerializeField] private Button paymentLawButton = null;	/// <summary>支払い方法ボタン</summary>
		[SerializeField] private Button specifiedLawButton = null;	/// <summary>特商法ボタン</summary>

		
		/// <summary>スクロールビューを参照する為のゲッター</summary>
		public ScrollRect Scroll { get { return this.scroll; } }
		/// <summary>クローズボタンを参照する為のゲッター</summary>
		public Button CloseButton { get { return this.closeButton; } }
		/// <summary>支払い方法を参照する為のゲッター</summary>
		public Button PaymentLawButton { get { return this.paymentLawButton; } }
		/// <summary>特商法を参照する為のゲッター</summary>
		public Button SpecifiedLawButton { get { return this.specifiedLawButton; } }


		/// <summary>View更新</summary>
		/// <param name="itemModel">アイテム情報</param>
		public void UpdateData(ShopItemModel itemModel)
		{
			this.shopName.text = itemModel.ShopName;

			// ショップ毎に表示を分ける
			switch(itemModel.ShopType)
			{
				// Panels are toggled through the parent objects of their text and icon. Store and
				// Ingot show paid and free ingot counts, exchange-point shops show the exchange
				// currency icon and amount, and any other type hides both panels.
				case ShopType.Store:
				case ShopType.Ingot:
					this.chargeIngot.transform.parent.gameObject.SetActive(true);
					this.possessionIcon.transform.parent.gameObject.SetActive(false);
					this.chargeIngot.text = itemModel.PlayerInfo.ChargeIngot.ToString();
					this.freeIngot.text = itemModel.PlayerInfo.FreeIngot.ToString();
					break;
				case ShopType.ExchangePoint:
					this.chargeIngot.transform.parent.gameObject.SetActive(false);
					this.possessionIcon.transform.parent.gameObject.SetActive(true);
					this.possessionIcon.sprite = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyExchange).Icon;
					this.possessionNum.text = itemModel.PlayerInfo.ExchangePoint.ToString();
					break;
				default:
					this.chargeIngot.transform.parent.gameObject.SetActive(false);
					this.possessionIcon.transform.parent.gameObject.SetActive(false);
					break;
			}

			// アイテムが0個の時だけ文章表示
			var isItemCount = 0 < itemModel.ShopItemList.Count;
			// The notice is visible only for an empty list, and its text is fetched only in that
			// case.
			this.noneText.gameObject.SetActive(!isItemCount);
			if (!isItemCount)
			{
				 this.noneText.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Shop.NoItem);
			}
		}


		/// <summary>所持している有償・無償インの表示を更新する</summary>
		public void UpdateIngot()
		{
			// Sets the texts whether or not the ingot panel is shown; callers use it after
			// purchases to show ItemManager's current paid and free counts.
			this.chargeIngot.text = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.IngotPay).ToString();
			this.freeIngot.text = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.IngotFree).ToString();
		}
	}
}
