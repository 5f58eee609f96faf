/*
 * Confirms dismantling parts. Each icon shows its part, the screws gained are summed from the
 * parts rarity master data and previewed against the limit, a warning appears for parts of rarity
 * 3 or more, and OK asks for confirmation when the total would pass the limit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using VELBEVEX;
using VELBEVEX.Text;

using Marine.Menu.Popup;


namespace Marine.Menu.Fleet.Popup
{	
	public class SellPartsConfirmPopupPresenter :SellConfirmPopupPresenterBase<PartsIconMini, PartsModel>
	{
		/// <summary>
		/// Holds the screws gained from this sale. SetSellData sets it and IsOverCurrency reads it.
		/// </summary>
		int screw = 0;
		
		public override bool IsOverCurrency
		{
			get{ 
				// True when the current screws plus the gain exceed the limit. For example, limit
				// 500 with 480 held plus 30 gained gives 510, which is over.
				return SingletonClass<GameModel>.Instance.MasterModel.LimitPrimaryMaterial < SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.ResourceScrew) + screw; 
			}
		}
		
		public override string WarningDescription
		{
			get{ 
				return string.Format(TextManager.Get(VELBEVEX.Text.Fleet.OverCurrency), MenuConfig.LowColorCode, TextManager.Get(VELBEVEX.Text.Fleet.Dismantling));
			}
		}
		
		/// <summary>
		/// Items and models share indices because Create made one item per model.
		/// </summary>
		public override void SetData(PartsModel[] models)
		{	
			var items = Get;
			for (int i = 0; i < items.Length; i++)
			{			
				items[i].Init(models[i]);
			}
		}
		
		public override void SetSellData(PartsModel[] models)
		{
			// Reset before summing so repeated calls do not accumulate. For example, two parts
			// paying 5 and 15 give screw 20.
			screw = 0;
			for (int i = 0; i < models.Length; i++) 
			{
				screw += SingletonClass<GameModel>.Instance.MasterModel.PartsRarityMasterModelList[models[i].Rarity].SellScrew;
			}
			
			view.SellItemView[0].SetPrewView (ImportantItem.ResourceScrew, screw, SingletonClass<GameModel>.Instance.MasterModel.LimitPrimaryMaterial);
			// Only screws are gained, so the second preview slot is hidden.
			view.SellItemView[1].gameObject.SetActive(false);
		}
		
		public override void CheckData(PartsModel[] models)
		{
			// Any part at rarity 3 or above adds the warning text. Otherwise the warning is set to
			// empty text.
			bool containsRare = models.Any(m => m.Rarity >= 3);
			string str = string.Empty;
			if( containsRare )
			{
				str += string.Format("{0}", TextManager.Get(VELBEVEX.Text.Fleet.ContainsRareShip));
			}
			
			view.SetWarningText (str);
		}
	}
}
