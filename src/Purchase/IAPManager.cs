/*
 * Wraps Unity IAP in a persistent singleton created lazily from a Resources prefab. Initialize
 * builds the store configuration, and Unity IAP then calls OnInitialized or OnInitializeFailed,
 * which report through the delegates given to SetEvent. ExecPurchase starts a purchase, and
 * ProcessPurchase leaves it Pending. One frame later SendReceipt hands the receipt payload to the
 * caller's handler, whose callbacks confirm the pending purchase. enableOperation is false while
 * initialization or a purchase is in progress, and OnPurchaseObservable publishes that busy state.
 */
using System;
using System.Text;
using VELBEVEX;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;



namespace Marine.Purchase
{

	public class IAPManager : MonoBehaviour, IStoreListener
	{
		#region // delegates
		public delegate void GetProductDelegate(Product[] items);
		public delegate void SendReceiptDelegate(Product item, string payload, Action succeededEvent, Action failedEvent);
		public delegate void ErrorDelegate(ErrorType errorType);
		#endregion //delegates

		#region // class definitions
		/// <summary>
		/// Receipt info
		/// </summary>
		public class Receipt
		{
			public string Payload;
		}
		#endregion //class definitions

		private static IAPManager instance;
		private static IObservable<bool> purchaseObservable;

		#region // properties

		public static IAPManager Instance
		{
			get
			{
				// The first access loads the "IAPManager" prefab from Resources and instantiates
				// it, and DontDestroyOnLoad keeps it across scene loads.
				if(instance == null)
				{
					instance = Instantiate(Resources.Load<IAPManager>("IAPManager"));
					DontDestroyOnLoad(instance);
				}
				return instance;
			}
		}

		public static IObservable<bool> OnPurchaseObservable
		{
			get { return IAPManager.purchaseObservable; }
		}

		public Product[] Products
		{
			// Returns null until OnInitialized stores the controller.
			get { return (this.storeController != null) ? this.storeController.products.all : null; }
		}

		private bool HasNetworkConnection
		{
			get { return (Application.internetReachability != NetworkReachability.NotReachable); }
		}

		public bool IsIgnoreApplicationPause
		{
			get { return this.isIgnoreApplicationPause; }
		}
		#endregion //properties

		#region // private strings

		[SerializeField]
		private IAPConfig config;

		private bool enableOperation = true;
		private bool isIgnoreApplicationPause;

		private IStoreController storeController;
		private StringBuilder purchaseLog;

		/// <summary>
		/// These no-op defaults mean invoking an event before SetEvent does nothing.
		/// </summary>
		private GetProductDelegate getProductEvent = (a) => { };
		private SendReceiptDelegate sendReceiptEvent = (a, b, c, d) => { };
		private ErrorDelegate errorEvent = (a) => { };

		private bool isPurchasing;
		#endregion //private strings

		void Start()
		{
			// Emits true when the manager becomes busy and false when it frees up. The value is
			// polled every frame and emitted only on change. The property stays null until this
			// Start has run.
			IAPManager.purchaseObservable = this.ObserveEveryValueChanged(_ => this.enableOperation == false);
		}

		public void SetEvent(SendReceiptDelegate sendReceiptEvent, GetProductDelegate getProductsEvent, ErrorDelegate errorEvent)
		{
			this.sendReceiptEvent = sendReceiptEvent;
			this.getProductEvent = getProductsEvent;
			this.errorEvent = errorEvent;
		}

		public void Initialize()
		{
			// The parameterless overload uses the Android product list whatever the platform.
			this.Initialize(this.config.AndroidProductDatas);
		}

		public void Initialize(string[] productIdArray)
		{
			var productDatas = new System.Collections.Generic.List<ProductData>();
			foreach(var item in productIdArray)
			{
				// Every id given as a plain string is registered as Consumable.
				productDatas.Add(new ProductData(item, ProductType.Consumable));
			}

			this.Initialize(productDatas.ToArray());
		}

		public void Initialize(ProductData[] productDatas)
		{
			// When offline, the error is reported and the busy flag is left unchanged.
			if(this.HasNetworkConnection == false)
			{
				this.errorEvent(ErrorType.NotNetworkReachable);
				return;
			}

			// The manager stays busy until OnInitialized or OnInitializeFailed sets the flag back
			// to true.
			this.enableOperation = false;

			//Purchasingシステムを構築する
			var module = StandardPurchasingModule.Instance();

			var builder = ConfigurationBuilder.Instance(module);
			// Configures mock billing for the Microsoft store module.
			builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
			if(BasicConfig.Instance.IsDebugMode)
			{
				// The Google Play key is chosen by BasicConfig's debug flag.
				builder.Configure<IGooglePlayConfiguration>().SetPublicKey(this.config.DevPublicKey);
			}
			else
			{
				builder.Configure<IGooglePlayConfiguration>().SetPublicKey(this.config.PublicKey);
			}

			//Add Product
			foreach(var item in productDatas)
			{
				LHDebug.LogFormat("[Product]: {0}", item.productId);
				builder.AddProduct(item.productId, item.productType);
			}

			//Initialize Purchasing
			UnityPurchasing.Initialize(this, builder);
		}

		//Purchasingシステムが初期化に成功した
		//Purchasing system is successful initialization.
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			//コントローラを取得
			this.storeController = controller;
			// A fresh log is started on each initialization, with one line per product.
			this.purchaseLog = new StringBuilder();

			//設定されているアイテムの情報を並べる
			foreach (var item in Products)
			{
				this.purchaseLog.AppendFormat("{0} - {1} - {2} - {3} - {4} / Available: {5} / Receipt: {6} / ProductType: {7} {8}",
					item.metadata.localizedTitle,
					item.metadata.localizedDescription,
					item.metadata.isoCurrencyCode,
					item.metadata.localizedPrice,
					item.metadata.localizedPriceString,
					item.availableToPurchase,
					item.hasReceipt,
					item.definition.type,
					item.transactionID);
				this.purchaseLog.AppendLine();

				LHDebug.LogFormat("●ProductCD:{0},HasReceipt:{1},Transaction:{2}", item.definition.storeSpecificId, item.hasReceipt, item.transactionID);
			}

			// The manager is freed before the product list is handed to the caller.
			this.enableOperation = true;
			this.getProductEvent(Products);
		}

		//Purchasingシステムの初期化に失敗した
		//Purchasing system initialization failure.
		public void OnInitializeFailed(InitializationFailureReason error)
		{
			// Every failure reason frees the manager first, then maps to one ErrorType; unlisted
			// reasons become Unknown.
			this.enableOperation = true;

			LHDebug.Log("Billing failed to initialize!");
			switch (error)
			{
				case InitializationFailureReason.AppNotKnown:
					LHDebug.LogError("Is your App correctly uploaded on the relevant publisher console?");
					this.errorEvent(ErrorType.AppNotKnown);
					break;
				case InitializationFailureReason.PurchasingUnavailable:
					LHDebug.LogError("Billing disabled!");
					this.errorEvent(ErrorType.PurchasingUnavailable);
					break;
				case InitializationFailureReason.NoProductsAvailable:
					LHDebug.LogError("No products available for purchase!");
					this.errorEvent(ErrorType.NoProductsAvailable);
					break;
				default:
					this.errorEvent(ErrorType.Unknown);
					break;
			}
		}

		public string GetErrorMessage(ErrorType error)
		{
			switch (error)
			{
				case ErrorType.NoProductsAvailable:
					return TextManager.Get(VELBEVEX.Text.Purchase.NoProductsAvailable);
				case ErrorType.PurchasingUnavailable:
					return TextManager.Get(VELBEVEX.Text.Purchase.PurchasingUnavailable);
				case ErrorType.UserCancelled:
					return TextManager.Get(VELBEVEX.Text.Purchase.UserCancelled);
				default: 
					return TextManager.Get(VELBEVEX.Text.Purchase.Unknown);
			}
		}

		/// <summary>
		/// Sends at most one receipt per call, for the first product in order that has one, and
		/// returns whether such a product was found.
		/// </summary>
		public bool CheckRestoreItems()
		{
			foreach (var item in Products)
			{
				if (item.hasReceipt)
				{
					LHDebug.LogWarning("Found restore item: " + item.definition.id);

					//SendReceipt
					this.SendReceipt(item);

					return true;
				}
			}

			return false;
		}

		public void ExecPurchase(Product item)
		{
			LHDebug.LogFormat("Exec Purchase: {0}", item.definition.id);

			if(this.HasNetworkConnection == false)
			{
				this.errorEvent(ErrorType.NotNetworkReachable);
				return;
			}

			// IsIgnoreApplicationPause stays true until one of the send-receipt callbacks clears
			// it.
			this.isIgnoreApplicationPause = true;
			this.isPurchasing = true;
			this.enableOperation = false;
			this.storeController.InitiatePurchase(item);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			this.isPurchasing = false;

			LHDebug.LogFormat("Purchase OK: {0}\nReceipt: {1}", e.purchasedProduct.definition.id, e.purchasedProduct.receipt);

			//レシート送信。
			this.DelayFrame(1).Subscribe(x =>
			{
				SendReceipt(e.purchasedProduct);
			});

			// Pending leaves the transaction unconsumed until ConfirmPendingPurchase is called
			// from a SendReceipt path.
			return PurchaseProcessingResult.Pending;
		}

		#region // receipt

		private void SendReceipt(Product item)
		{
			//レシートを検証
			if (ValidationReceipt(item) == false) return;

			//レシートの解析
			//シリアライズできないと無視して次へ
			var receiptObject = JsonUtility.FromJson<Receipt>(item.receipt);
			// When the receipt has no Payload, the purchase is confirmed without calling the
			// handler, and enableOperation is not reset here.
			if(string.IsNullOrEmpty(receiptObject.Payload))
			{
				LHDebug.LogWarning("Payload is null");
				this.storeController.ConfirmPendingPurchase(item);
				return;
			}

			// The manager is freed before the handler runs, so callers see it idle while the
			// receipt is being sent.
			this.enableOperation = true;

			//Send Receipt
			this.sendReceiptEvent(item, receiptObject.Payload, () =>
			{
				// On success, the purchase is confirmed and the pause-ignore flag is cleared.
				this.OnSucceededSendReceipt(item);
				this.isIgnoreApplicationPause = false;
			},
			() =>
			{
				// On failure, the purchase is also confirmed, so it will not be delivered again as
				// pending.
				this.storeController.ConfirmPendingPurchase(item);
				this.isIgnoreApplicationPause = false;
			});
		}

		private bool ValidationReceipt(Product item)
		{
			return true;
		}

		//Purchasingシステムが購入を失敗した
		//Purchasing system has failed to purchase.
		public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
		{
			LHDebug.LogError("Purchase failed: " + item.definition.id);
			LHDebug.LogError(r);

			this.isPurchasing = false;
			this.enableOperation = true;

			switch (r)
			{
				// A leftover pending purchase is confirmed instead of being reported as an error.
				case PurchaseFailureReason.ExistingPurchasePending:
					this.storeController.ConfirmPendingPurchase(item);
					break;
				case PurchaseFailureReason.UserCancelled:
					this.errorEvent(ErrorType.UserCancelled);
					break;
				case PurchaseFailureReason.Unknown:
					this.errorEvent(ErrorType.Unknown);
					break;
				default:
					this.errorEvent(ErrorType.PurchaseFailed);
					break;
			}
		}

		private void OnSucceededSendReceipt(Product item)
		{
			LHDebug.Log("Purchase Succeeded.");

			this.storeController.ConfirmPendingPurchase(item);
		}
		#endregion //receipt

		/// <summary>
		/// A deferred purchase is only logged, and flags such as isPurchasing stay unchanged here.
		/// </summary>
		public void OnDeferred(Product item)
		{
			LHDebug.Log("Purchase deferred: " + item.definition.id);
			//Purchasing が非同期に完了するときコールされる
			//This is called when Purchasing asynchronously completed.
		}
	}
}
