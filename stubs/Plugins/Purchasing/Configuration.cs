// Stand-in for Unity IAP's configuration (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension): the module,
// the builder of the product list and the store settings (kept, not used: the stand-in's store is the billing stand-in).
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}

	public interface IStoreConfiguration
	{
	}
}

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IPurchasingModule
	{
		private static StandardPurchasingModule instance;

		public static StandardPurchasingModule Instance()
		{
			return instance ?? (instance = new StandardPurchasingModule());
		}
	}

	public interface IMicrosoftConfiguration : IStoreConfiguration
	{
		bool useMockBillingSystem { get; set; }
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	internal sealed class StoreConfiguration : IMicrosoftConfiguration, IGooglePlayConfiguration
	{
		public bool useMockBillingSystem { get; set; }
		public string PublicKey { get; private set; }

		public void SetPublicKey(string key)
		{
			PublicKey = key;
		}
	}

	public class ConfigurationBuilder
	{
		private readonly StoreConfiguration configuration = new StoreConfiguration();

		internal List<ProductDefinition> Products { get; } = new List<ProductDefinition>();

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules passed in are ignored here. In Unity IAP the builder gets its store
			// configurations from them.
			return new ConfigurationBuilder();
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)configuration;
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Products.Add(new ProductDefinition(id, id, type));
			return this;
		}
	}
}
