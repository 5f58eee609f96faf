// Stand-in for Unity IAP's UnityPurchasing and store (UnityEngine.Purchasing): the billing stand-in.
// Initialization succeeds, at the next frame, with the products asked for. Every purchase answers unpaid:
// at the next frame the listener hears OnPurchaseFailed(PaymentDeclined), unless a test's own call to
// BillingStandIn.SetPurchaseAnswer gave another answer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = builder.Products
				.GroupBy(d => d.id)
				.Select(g => new Product(g.First(), new ProductMetadata("", g.Key, "", "", 0m)) { availableToPurchase = true })
				.ToArray();
			var controller = new StoreController(listener, products);
			BillingRunner.Later(() => listener.OnInitialized(controller, controller));
		}
	}

	/// <summary>
	/// Stand-in only: how the billing stand-in answers purchases. Only a test's own call may set it.
	/// </summary>
	public static class BillingStandIn
	{
		internal static PurchaseFailureReason? FailureReason = PurchaseFailureReason.PaymentDeclined;
		internal static string Receipt;
		private static readonly List<string> confirmed = new List<string>();

		/// <summary>
		/// failureReason: purchases fail with it (default PaymentDeclined: unpaid).
		/// null: purchases are paid, with this receipt (the store's receipt text).
		/// </summary>
		public static void SetPurchaseAnswer(PurchaseFailureReason? failureReason, string receipt = null)
		{
			FailureReason = failureReason;
			Receipt = receipt;
		}

		/// <summary>Product ids whose purchases were confirmed (ConfirmPendingPurchase), oldest first.</summary>
		public static IReadOnlyList<string> ConfirmedProductIds => confirmed;

		internal static void Confirm(string productId)
		{
			confirmed.Add(productId);
		}
	}

	internal sealed class StoreController : IStoreController, IExtensionProvider
	{
		private readonly IStoreListener listener;

		public ProductCollection products { get; }

		internal StoreController(IStoreListener listener, Product[] products)
		{
			this.listener = listener;
			this.products = new ProductCollection(products);
		}

		public void InitiatePurchase(Product product)
		{
			BillingRunner.Later(() =>
			{
				if (product == null)
				{
					return;
				}
				var failure = BillingStandIn.FailureReason;
				if (failure.HasValue)
				{
					listener.OnPurchaseFailed(product, failure.Value);
					return;
				}
				product.transactionID = Guid.NewGuid().ToString("N");
				product.receipt = BillingStandIn.Receipt;
				if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
				{
					ConfirmPendingPurchase(product);
				}
			});
		}

		public void ConfirmPendingPurchase(Product product)
		{
			if (product == null || !product.hasReceipt)
			{
				return;
			}
			product.receipt = null;
			BillingStandIn.Confirm(product.definition.id);
		}
	}

	/// <summary>Runs the store's answers at the next frame of the engine stand-in's loop (a hidden DontDestroyOnLoad object).</summary>
	internal sealed class BillingRunner : MonoBehaviour
	{
		private static BillingRunner instance;
		private static readonly List<Action> pending = new List<Action>();

		internal static void Later(Action action)
		{
			pending.Add(action);
			if (instance != null) return;
			var go = new GameObject("[Billing]");
			instance = go.AddComponent<BillingRunner>();
			DontDestroyOnLoad(go);
		}

		private void Update()
		{
			var actions = pending.ToArray();
			pending.Clear();
			foreach (var action in actions) action();
		}
	}
}
