using System;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Popup;
using UniRx;

namespace Marine.Menu
{
	/// <summary>
	/// Item icon.
	/// </summary>
	public class ItemIcon : MonoBehaviour
	{
		/// <summary>
		/// Gets the button.
		/// </summary>
		public Button Button { get { return button; } }

		/// <summary>
		/// Icon.
		/// </summary>
		[SerializeField]
		private Image icon;

		/// <summary>
		/// Quantity.
		/// </summary>
		[SerializeField]
		private Text quantity;

		/// <summary>
		/// Button.
		/// </summary>
		[SerializeField]
		private Button button;

		/// <summary>
		/// Detail popup.
		/// </summary>
		[SerializeField]
		private DetailItemPopupPresenter detailPopup;

		/// <summary>
		/// While updating.
		/// </summary>
		private IDisposable updateDisposable = null;

		/// <summary>
		/// Sets the quantity.
		/// </summary>
		public void SetQuantity(int no)
		{
			// The quantity label is optional, so prefabs without it skip the text.
			if (quantity != null) {
				quantity.text = string.Format("{0}", no);
			}
		}

		/// <summary>
		/// Initialize.
		/// </summary>
		public void Init(ItemModel model, bool showQuantity = true)
		{
			// A null model leaves the previous icon and long-press handler in place.
			if (model == null) {
				return;
			}

			// Disposed first so re-initialising does not open popups for the old model too.
			if (updateDisposable != null) {
				updateDisposable.Dispose();
			}

			icon.sprite = model.Icon;

			if (showQuantity) {
				SetQuantity(model.Quantity);
			}

			if (detailPopup != null) {
				updateDisposable =
				    button.OnLongPressAsObservable()
					   .Subscribe(_ => {
									// The subscription is also tied to the GameObject, so it ends
									// when the icon is destroyed.
									DetailItemPopupPresenter.Show(detailPopup, model);
								}).AddTo(gameObject);
			}
		}
	}
}
