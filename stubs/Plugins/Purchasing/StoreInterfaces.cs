// Stand-in for Unity IAP's listener and controller interfaces and results (UnityEngine.Purchasing).
namespace UnityEngine.Purchasing
{
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	/// <summary>Store-specific extensions; the stand-in's store has none.</summary>
	public interface IExtensionProvider
	{
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	/// <summary>
	/// This stub lists only four reasons. Unity IAP's enum has more, such as ProductUnavailable and
	/// DuplicateTransaction.
	/// </summary>
	public enum PurchaseFailureReason
	{
		ExistingPurchasePending,
		PaymentDeclined,
		UserCancelled,
		Unknown,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}
}
