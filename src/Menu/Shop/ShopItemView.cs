/*
 * Displays one shop row: icon, name, price, cost type, remaining purchases, time limit,
 * description and sale badge. The purchase count setter also decides whether the purchase button
 * is enabled.
 */
namespace Marine.Menu.Shop
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>ショップアイテムのView</summary>
	public class ShopItemView : MonoBehaviour
	{
		[SerializeField] private Image iconImage = null;		/// <summary>アイテムの画像</summary>
		[SerializeField] private Text itemName = null;			/// <summary>アイテムの名前</summary>
		[SerializeField] private Text purchaseCount = null;		/// <summary>残り購入数</summary>
		[SerializeField] private Image costTypeIcon = null;		/// <summary>コストタイプの画像</summary>
		[SerializeField] private Text costTypeIsCharge = null;	/// <summary>有償かどうかの文字</summary>
		[SerializeField] private Text price = null;				/// <summary>アイテムの値段</summary>
		[SerializeField] private Text description = null;		/// <summary>アイテムの説明文</summary>
		[SerializeField] private Text timeLimit = null;			/// <summary>制限時間</summary>
		[SerializeField] private Image saleImage = null;		/// <summary>セール中の表示</summary>
		[SerializeField] private CommonButton purchaseButton = null;	/// <summary>購入ボタン</summary>
		
		/// <summary>アイテムの画像を参照する為のゲッター</summary>
		public Image IconImage { get { return this.iconImage; } }
		/// <summary>アイテムの名前を参照する為のゲッター</summary>
		public Text ItemName { get { return this.itemName; } }
		/// <summary>コストタイプの画像を参照する為のゲッター</summary>
		public Image CostTypeIcon { get { return this.costTypeIcon; } }
		/// <summary>アイテムの値段を参照する為のゲッター</summary>
		public Text Price { get { return this.price; } }
		/// <summary>制限時間を参照する為のゲッター</summary>
		public Text TimeLimit { get { return this.timeLimit; } }
		/// <summary>購入ボタンを参照する為のゲッター</summary>
		public CommonButton PurchaseButton { get { return this.purchaseButton; } }


		/// <summary>コストタイプ更新</summary>
		/// <param name="img">コスト画像</param>
		/// <param name="type">コストタイプ</param>
		public void SetCostType(Sprite img, CostType type)
		{
			// The paid marker shows only for ChargeIngot; the sprite is set for every type.
			this.costTypeIsCharge.gameObject.SetActive(type == CostType.ChargeIngot);
			this.costTypeIcon.sprite = img;
		}


		/// <summary>コストタイプ画像をNoneに</summary>
		public void SetCostTypeNone()
		{
			// Only the Image component is turned off, not its GameObject, and SetCostType does not
			// change enabled.
			this.costTypeIcon.enabled = false;
		}


		/// <summary>残り購入回数表示</summary>
		/// <param name="count">購入数</param>
		public void SetPurchaseCount(bool isLimit, int count)
		{
			// The count panel shows only for limited items, and the button is disabled only when
			// an item is limited with fewer than one left: limited with 0 disables it, while
			// limited with 2 or unlimited with 0 keeps it enabled.
			this.purchaseCount.transform.parent.gameObject.SetActive(isLimit);
			this.purchaseCount.text = count.ToString();

			// 購入ボタンの活性状態を更新
			this.purchaseButton.Enable = !(isLimit && count < 1);
		}


		/// <summary>制限時間表示</summary>
		/// <param name="endTime">終了時刻</param>
		public void SetTimeLimit(long endTime)
		{
			// An end time of 0 means no limit and hides the text, though the text is still
			// formatted; the remaining time is built by TimeManager over a days-to-minutes range.
			this.timeLimit.gameObject.SetActive(endTime != 0);
			this.timeLimit.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Shop.RemainTime), SingletonClass<TimeManager>.Instance.GetTimeToTargetTimeString(endTime, TimeStringType.Days, TimeStringType.Minutes, "{0}{1}"));
		}


		/// <summary>商品説明文の表示</summary>
		/// <param name="description">商品説明文（"0"なら表示しない）</param>
		public void SetDescription(string description)
		{
			// The literal "0" counts as no description and shows as empty text; any other value is
			// shown as given.
			this.description.text = description == "0"? string.Empty : description;
		}


		/// <summary>セール中画像の表示をするか</summary>
		/// <param name="isShow">セール中画像を表示：true / セール中画像を非表示：false</param>
		public void SetSale(bool isShow)
		{
			// Toggles the Image component, so the sale badge's object stays active.
			this.saleImage.enabled = isShow;
		}
	}
}
