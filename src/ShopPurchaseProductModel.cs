namespace Marine {
	/// <summary>
	/// 商品モデルクラス
	/// </summary>
	public class ShopPurchaseProductModel {
		// Represents the ShopPurchaseProductModel class constructor.
		public ShopPurchaseProductModel(VELBEVEX.Network.Common.MasterData.ShopPurchaseProductData data) {
			// The values are copied once here, so later changes to the master data row do not
			// reach this model.
			this.Id = data.Id;
			this.ProductId = data.ProductId;
			this.PassId = data.PassId;
		}

		// Gets or sets the unique identifier for the product.
		public int Id { get; private set; }

		// Gets or sets the store product identifier.
		public string ProductId { get; private set; }

		// Gets or sets the identifier of the pass associated with the product.
		public int PassId { get; private set; }
	}
}
