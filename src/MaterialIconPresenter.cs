/*
 * Fills a material icon with its sprite and held/needed count, flags short materials, and binds a
 * long press that opens an item detail popup. The first Init takes a level-up material model and
 * can blank the count at the level limit. The second takes an item and a needed amount directly.
 */
using UnityEngine;
using System;
using UniRx;
using Marine.Menu.Popup;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class MaterialIconPresenter : MonoBehaviour
			{
				[SerializeField]
				private MaterialIconView view;
				[SerializeField]
				private DetailItemPopupPresenter popupPrefab;

				private IDisposable buttonDisposable = null;
				public void Init(SkillLevelupMaterialModel model, bool isLevelLimit)
				{
					var quantityColor = (model.Item.Quantity < model.NeedQuantity) ? MenuConfig.LowColorCode : MenuConfig.DefaultColorCode;
					view.Icon.sprite = model.Item.Icon;
					// With 3 held and 5 needed this renders 3/5 with the 3 in the low colour, and
					// the warning is turned on.
					view.Quantity.text = string.Format("<color={2}>{0}</color>/{1}", model.Item.Quantity, model.NeedQuantity, quantityColor);
					view.IsShortMaterial(model.Item.Quantity < model.NeedQuantity);
					// At the level limit the count becomes --- and the warning is cleared,
					// overriding the lines above.
					if (isLevelLimit)
					{
						view.Quantity.text = "---";
						view.IsShortMaterial(false);
					}
					SetDetail(model.Item);
				}
				public void Init(ItemModel item, int need)
				{
					var quantityColor = (item.Quantity < need) ? MenuConfig.LowColorCode : MenuConfig.DefaultColorCode;
					view.Icon.sprite = item.Icon;
					view.Quantity.text = string.Format("<color={2}>{0}</color>/{1}", item.Quantity, need, quantityColor);
					view.IsShortMaterial(item.Quantity < need);
					SetDetail(item);

				}

				private void SetDetail(ItemModel model)
				{
					// Dropping the previous binding keeps repeated Init calls from opening one
					// popup per earlier call.
					if (buttonDisposable != null)
					{
						buttonDisposable.Dispose();
						buttonDisposable = null;
					}
					
					// No long press is bound unless both the button and the popup prefab are set;
					// holding for 0.5 seconds opens the popup.
					if (view.Button != null && popupPrefab != null)
					{
						buttonDisposable = view.Button.OnLongPressAsObservable(0.5f)
							.Subscribe(_ => DetailItemPopupPresenter.Show(popupPrefab, model));
					}
				}
			}
		}
	}
}
