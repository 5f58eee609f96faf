/*
 * Fills the material cost panel from a list of needed items. It marks each short stock in red and
 * records in IsEnoughMaterial whether every listed item is covered. It also forwards clicks on any
 * boost button to one replaceable callback, and each OnLoadCompleted call adds one more
 * subscription per button.
 */
namespace Marine.Menu.Home.Port.Expansion
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    using UnityEngine;

    using UniRx;

    using VELBEVEX.Text;

	using Marine.Menu.Popup;

    public class UseMaterialPresenter : MonoBehaviour
    {
		[SerializeField]
		private UseMaterialView view;

		private bool isEnoughMaterial = false;
		public bool IsEnoughMaterial {
			get { return this.isEnoughMaterial; }
		}

		public Action OnClickBoostButton = () => { };

		/// <summary>
		/// Setup the Material Part.
		/// </summary>
		/// <param name="needMaterialList">Need material list.</param>

		public void Setup(List<ItemModel> needMaterialList)
		{
			this.isEnoughMaterial = true;
			// Slots past the end of the list keep their previous contents, and items past the slot
			// count are never checked.
			for (int i = 0; i < this.view.MaterialIconList.Length; i++) {

				if (i < needMaterialList.Count) {
					var materialModel = needMaterialList [i];
					var itemModel = ItemManager.Instance.GetItemModel (materialModel.Type, materialModel.Id);
					view.MaterialIconList[i].sprite = materialModel.Icon;
					// D7 pads with zeros to seven digits, so a cost of 150 reads "-0000150".
					view.MaterialCostTextList[i].text = string.Format ("-{0:D7}", materialModel.Quantity);
					view.MaterialStockTextList[i].text =  string.Format ("{0:D7}", itemModel.Quantity);
				
					if (materialModel.Quantity > itemModel.Quantity) {
						isEnoughMaterial = false;
						this.view.MaterialStockTextList [i].color = Color.red;
					}
				}
			}
		}

		public void OnLoadCompleted()
		{
			foreach(var button in this.view.BoostButtons)
			{
				button.OnClickAsObservableWithTime(0.5f).Subscribe(_ => this.OnClickBoostButton());
			}
		}

    }
}
