/*
 * A serializable pairing of a store product id and its ProductType, which defaults to Consumable,
 * used by IAPConfig and IAPManager.Initialize.
 */
using UnityEngine.Purchasing;



namespace Marine.Purchase
{

	[System.Serializable]
	public class ProductData
	{
		public string productId;
		public ProductType productType;

		public ProductData(string productId, ProductType productType = ProductType.Consumable)
		{
			this.productId = productId;
			this.productType = productType;
		}
	}
}
