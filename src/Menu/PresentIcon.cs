/*
 * Shows a present entry by instantiating one of four icon prefabs under a layer, chosen by the
 * item model's type, with an optional long-press detail popup for that kind. Each Init first
 * destroys the previous icon and disposes the previous subscription, so it can be called again on
 * the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Popup;
using UniRx;

namespace Marine.Menu
{
	/// <summary>
	/// Present icon.
	/// </summary>
	public class PresentIcon : MonoBehaviour
	{
		[SerializeField]
		private Transform layer;

		[SerializeField]
		private ItemIcon item;
		[SerializeField]
		private ShipIconMini ship;
		[SerializeField]
		private CrewIconMini crew;
		[SerializeField]
		private PartsIconMini parts;

		[SerializeField]
		private Button button;

		[SerializeField]
		private DetailItemPopupPresenter detailItemPopup;
		[SerializeField]
		private DetailShipPopupPresenter detailShipPopup;
		[SerializeField]
		private DetailCrewPopupPresenter detailCrewPopup;
		[SerializeField]
		private DetailPartsPopupPresenter detailPartsPopup;
		/// <summary>
		/// True only when the type matched none of ship, crew or parts and the plain item icon was
		/// used.
		/// </summary>
		public bool IsItem { private set; get; }
		private System.IDisposable updateDispose;
		private GameObject icon;

		public void Init(ItemModel model, bool isShowDetail = false)
		{
			// Removes the icon spawned by the last Init so icons do not stack under the layer.
			if(icon != null) {
				Destroy(icon);
			}

			// Drops the previous long-press handler so only the current model's popup opens.
			if(updateDispose != null) {
				updateDispose.Dispose();
			}
			IsItem = false;
			switch (model.Type)
			{
				case (int)ItemType.Ship:
					var shipIcon = Instantiate(ship, layer);
					shipIcon.Init(model);
					icon = shipIcon.gameObject;

					// AddTo also ties the subscription to this object's lifetime, so it ends when
					// the object is destroyed.
					if(isShowDetail) {
						updateDispose = button.OnLongPressAsObservable()
							.Subscribe(_ => {
								DetailShipPopupPresenter.Show(detailShipPopup, model.ShipModel);
							}).AddTo(gameObject);
					}
					break;
				case (int)ItemType.Crew:
					var crewIcon = Instantiate(crew, layer);
					crewIcon.Init(model);
					icon = crewIcon.gameObject;

					if(isShowDetail) {
						updateDispose = button.OnLongPressAsObservable()
							.Subscribe(_ => {
								DetailCrewPopupPresenter.Show(detailCrewPopup, model.CrewModel);
							}).AddTo(gameObject);
					}
					break;
				case (int)ItemType.Parts:
					var partsIcon = Instantiate(parts, layer);
					partsIcon.Init(model);
					icon = partsIcon.gameObject;

					if(isShowDetail) {
						updateDispose = button.OnLongPressAsObservable()
							.Subscribe(_ => {
								DetailPartsPopupPresenter.Show(detailPartsPopup, model.PartsModel);
							}).AddTo(gameObject);
					}
					break;
				// Any other type, including unknown values, falls back to the plain item icon.
				default:
					IsItem = true;
					var itemIcon = Instantiate(item, layer);
					itemIcon.Init(model);
					icon = itemIcon.gameObject;

					if(isShowDetail) {
						updateDispose = button.OnLongPressAsObservable()
							.Subscribe(_ => {
								DetailItemPopupPresenter.Show(detailItemPopup, model);
							}).AddTo(gameObject);
					}
					break;
			}
		}
	}
}
