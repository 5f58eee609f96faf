/*
 * Fills the factory confirmation popup for either a ship or a part blueprint. Each entry point
 * builds a "★rarity category name" target line, hands material, time and button wiring to
 * InitCommon, then sets the header, question and time label texts for that kind. The OK and close
 * buttons only forward to the callbacks, so the caller has to close the window.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using System;
	using UniRx;
	using VELBEVEX.Text;

	public class FactoryConfirmPopupPresenter : PopupPresenterBase
	{
		[SerializeField] FactoryConfirmPopupView view;

		public void InitShip(FactoryBlueprintModel blueprint, Action onOk, Action onClose)
		{
			ShipModel ship = blueprint.Ship;

			string target = string.Format("★{0} {1} {2}", ship.Rarity, ship.CategoryName, ship.Name);

			this.InitCommon(blueprint.Blueprint, target, blueprint.CompleteSeconds, onOk, onClose);

			view.HeaderText.text = TextManager.Get(Factory.ConfirmPopupTitleShip);
			view.AskText.text = TextManager.Get(Factory.ConfirmTextShip);
			view.FactoryTimeLabel.text = TextManager.Get(Factory.FactoryTimeShip);
		}

		public void InitParts(FactoryBlueprintModel blueprint, Action onOk, Action onClose)
		{
			PartsModel parts = blueprint.Parts;

			string target = string.Format("★{0} {1} {2}", parts.Rarity, parts.TypeName, parts.Name);

			this.InitCommon(blueprint.Blueprint, target, blueprint.CompleteSeconds, onOk, onClose);

			view.HeaderText.text = TextManager.Get(Factory.ConfirmPopupTitleParts);
			view.AskText.text = TextManager.Get(Factory.ConfirmTextParts);
			view.FactoryTimeLabel.text = TextManager.Get(Factory.FactoryTimeParts);
		}

		/// <summary>
		/// Shows the blueprint item next to the quantity currently held, looked up by type and id
		/// in the item manager. Each call adds new button subscriptions, so calling it twice on one
		/// popup would run each callback twice per tap.
		/// </summary>
		private void InitCommon(ItemModel item, string target, int time, Action onOk, Action onClose)
		{
			ItemModel currentItem = SingletonClass<ItemManager>.Instance.GetItemModel(item.Type, item.Id);
			view.SetMaterialData(item, currentItem.Quantity);
			view.TargetText.text = target;
			view.FactoryTime.text = FactoryModelManager.GetFactoryTime(time);

			view.OkButton.OnClickAsObservableWithTime().Subscribe(_ =>
			{
				onOk();
			});
			view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ =>
			{
				onClose();
			});
		}
	}
}
