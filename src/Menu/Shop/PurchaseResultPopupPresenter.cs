/*
 * Fills the purchase result popup with the item and the optional present announcement, then lets
 * the close button call the supplied callback; each SetObservable call adds one more subscription.
 */
namespace Marine.Menu.Shop
{
	using UnityEngine;
	using UniRx;

	/// <summary>購入結果ポップアップのPresenter</summary>
	public class PurchaseResultPopupPresenter : PopupPresenterBase
	{
		[SerializeField] private PurchaseResultPopupView view = null;


		/// <summary>表示更新系</summary>
		/// <param name="data">アイテム情報</param>
		public void Init(ShopItemModel.ShopItemData data, bool isPresent)
		{
			// ここで見栄えをセットする
			this.view.SetData(data);
			this.view.SetAnnounce(isPresent);
		}


		/// <summary>イベントの付与</summary>
		public void SetObservable(System.Action closeCallback)
		{
			// 閉じる
			this.view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(x =>
			{
				closeCallback();
			});
		}
	}
}
