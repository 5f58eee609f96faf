/*
 * Shows one store product's localized title and price and enables the buy button when the product
 * can be purchased. Clicks are forwarded to the callback supplied by SetData. Clicks are ignored
 * until SetData has provided a product, and also while that product is unavailable.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;



namespace Marine.Purchase
{

	public class IAPBoard : MonoBehaviour
	{

		#region // private strings
		private Action<Product> ClickEvent;

		[SerializeField]
		private Text nameText;

		[SerializeField]
		private Text priceText;

		[SerializeField]
		private Button buyBtn;

		private Product product;
		#endregion //private strings

		void Start()
		{
			// The click subscription is tied to this GameObject with AddTo, so it is disposed when
			// the object is destroyed.
			buyBtn.OnClickAsObservable()
				.Where(_ => this.product != null && this.product.availableToPurchase)
				.Subscribe(_ =>
				{
					this.ClickEvent(this.product);
				})
				.AddTo(this.gameObject);
		}

		public void SetData(Product product, Action<Product> clickEvent)
		{
			this.product = product;
			this.ClickEvent = clickEvent;

			nameText.text = product.metadata.localizedTitle;
			priceText.text = product.metadata.localizedPriceString;
			buyBtn.interactable = product.availableToPurchase;
		}
	}
}
