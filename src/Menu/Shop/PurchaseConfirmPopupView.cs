/*
 * Fills the purchase confirmation popup with an item's icon, name and description, the cost
 * currency held and required, and a cost label whose width follows its text. The presenter reaches
 * the announcement text, close button, purchase button and button label through the getters and
 * sets them itself.
 */
namespace Marine.Menu.Shop
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>購入確認ポップアップのView</summary>
	public class PurchaseConfirmPopupView : MonoBehaviour
	{
		[SerializeField] private Image itemIcon = null;				/// <summary>アイテムアイコン</summary>
		[SerializeField] private Text itemName = null;              /// <summary>アイテム名</summary>
		[SerializeField] private Text itemDescription = null;       /// <summary>アイテムの説明</summary>
		[SerializeField] private RectTransform consumeCostLabel = null;	/// <summary>消費するアイテムのラベル(レイアウトサイズを変動するため)</summary>
		[SerializeField] private Text consumeCostText = null;       /// <summary>消費するアイテム名</summary>
		/// <summary>
		/// Added to the cost text's preferred width to size the label; for example, a preferred
		/// width of 120 with a value of 20 gives a label 140 wide, and the height is kept.
		/// </summary>
		[SerializeField] private float textToLabelDif = 0f;         /// <summary>テキストの幅をラベルの幅にする為の調整値</summary>
		[SerializeField] private Image consumeCostIcon = null;      /// <summary>消費するアイテムのアイコン</summary>
		[SerializeField] private Image possessionCostIcon = null;   /// <summary>所有しているアイテムアイコン</summary>
		[SerializeField] private Text possessionCost = null;        /// <summary>所有しているアイテムの数</summary>
		[SerializeField] private Text consumeCost = null;           /// <summary>消費するアイテムの数</summary>
		[SerializeField] private GameObject isChargeFlg = null;		/// <summary>有償かどうか</summary>
		[SerializeField] private Text announce = null;              /// <summary>アナウンス</summary>
		[SerializeField] private Button closeButton = null;         /// <summary>クローズボタン</summary>
		[SerializeField] private CommonButton purchaseButton = null;/// <summary>確認ボタン</summary>
		[SerializeField] private Text purchaseButtonText = null;		/// <summary>ボタンのラベル</summary>
		
		/// <summary>アナウンスを参照する為のゲッター</summary>
		public Text Announce { get { return this.announce; } }
		/// <summary>クローズボタンを参照する為のゲッター</summary>
		public Button CloseButton { get { return this.closeButton; } }
		/// <summary>確定ボタンを参照する為のゲッター</summary>
		public CommonButton PurchaseButton { get { return this.purchaseButton; } }
		/// <summary>確定ボタンのラベルを参照する為のゲッター</summary>
		public Text PurchaseButtonText { get { return this.purchaseButtonText; } }
		
		
		/// <summary>Text更新</summary>
		public void SetData(ShopItemModel.PlayerData player, ShopItemModel.ShopItemData item)
		{
			// アイテムアイコン取得
			SingletonClass<ShopModel>.Instance.LoadItemIcon(item.Id, this.gameObject, sp =>
			{
				// Unity's overloaded null check is true once this component is destroyed, so an
				// icon that arrives after the popup has closed is dropped instead of touching a
				// destroyed Image.
				if(this != null)
				{
					// アイコンにセット
					this.itemIcon.sprite = sp;
				}
			});
			
			this.itemName.text = item.Name;
			this.itemDescription.text = item.Description;
			// Uses the same GetPossessionCost call as the presenter's shortage check, so the held
			// amount shown is the figure that was compared against the cost.
			this.possessionCost.text = player.GetPossessionCost(item.CostType).ToString();
			this.consumeCost.text = item.Cost.ToString();
			
			// The paid marker is inserted only for ChargeIngot: a ChargeIngot cost named N reads
			// 消費有償N, while AllIngot reads 消費N.
			this.consumeCostText.text = string.Format("消費{0}{1}", item.CostType == CostType.ChargeIngot ? "有償" : string.Empty, item.CostName);
			this.consumeCostLabel.sizeDelta = new Vector2(this.consumeCostText.preferredWidth + this.textToLabelDif, this.consumeCostLabel.sizeDelta.y);
			
			this.isChargeFlg.SetActive(item.CostType == CostType.ChargeIngot);

			// Both ingot cost types use the total-ingot icon and exchange points use the exchange
			// currency icon; any other cost type leaves both icons as they were.
			switch (item.CostType)
			{
				case CostType.AllIngot:
				case CostType.ChargeIngot:
					this.consumeCostIcon.sprite = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal).Icon;
					this.possessionCostIcon.sprite = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal).Icon;
					break;
				case CostType.ExchangePoint:
					this.consumeCostIcon.sprite = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyExchange).Icon;
					this.possessionCostIcon.sprite = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyExchange).Icon;
					break;
			}
		}
	}
}
