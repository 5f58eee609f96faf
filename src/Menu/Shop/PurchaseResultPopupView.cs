/*
 * Shows a purchased item's icon, name and description, plus an announcement line that holds either
 * a fixed completion text or nothing.
 */
namespace Marine.Menu.Shop
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>購入結果ポップアップのView</summary>
	public class PurchaseResultPopupView : MonoBehaviour
	{
		[SerializeField] private Text announce = null;				/// <summary>購入完了アナウンス</summary>
		[SerializeField] private Image itemIcon = null;				/// <summary>アイテムアイコン</summary>
		[SerializeField] private Text itemName = null;              /// <summary>アイテム名</summary>
		[SerializeField] private Text itemDescription = null;       /// <summary>アイテムの説明</summary>
		[SerializeField] private Button closeButton = null;         /// <summary>クローズボタン</summary>
		
		/// <summary>クローズボタンを参照する為のゲッター</summary>
		public Button CloseButton { get { return this.closeButton; } }
		
		
		/// <summary>Text更新</summary>
		public void SetData(ShopItemModel.ShopItemData item)
		{
			// アイテムアイコン取得
			SingletonClass<ShopModel>.Instance.LoadItemIcon(item.Id, this.gameObject, sp =>
			{
				// Skips the icon if this component was destroyed before the asynchronous load
				// finished.
				if(this != null)
				{
					// アイコンにセット
					this.itemIcon.sprite = sp;
				}
			});

			this.itemName.text = item.Name;
			this.itemDescription.text = item.Description;
		}


		/// <summary>アナウンスの有無チェック</summary>
		/// <param name="isPresent">アナウンスを削除: false / アナウンスを追加: true</param>
		public void SetAnnounce(bool isPresent)
		{
			// Setting empty text rather than hiding the object clears any earlier announcement
			// when isPresent is false.
			this.announce.text = isPresent? VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Shop.PurchaseCompleteToPresent) : string.Empty;
		}
	}
}
