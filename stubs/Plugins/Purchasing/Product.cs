// Stand-in for Unity IAP's products (UnityEngine.Purchasing): a product with its definition, store metadata and receipt.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription,
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	/// <summary>What the store tells about a product. The stand-in's store knows no prices: the title is the id.</summary>
	public class ProductMetadata
	{
		public string localizedTitle { get; }
		public string localizedDescription { get; }
		public string isoCurrencyCode { get; }
		public decimal localizedPrice { get; }
		public string localizedPriceString { get; }

		public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt => !string.IsNullOrEmpty(receipt);

		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}
	}

	/// <summary>
	/// In this stub the collection only exposes the array in `all`, unlike Unity IAP's
	/// ProductCollection, which also looks up products with WithID and WithStoreSpecificID.
	/// </summary>
	public class ProductCollection
	{
		public Product[] all { get; }

		internal ProductCollection(Product[] products)
		{
			all = products;
		}
	}
}
