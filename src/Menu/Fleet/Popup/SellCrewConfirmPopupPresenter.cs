/*
 * Confirms retiring crew. Each crew icon shows its crew, the workers gained are summed from the
 * rarity master data and previewed against the limit, a warning appears if any crew has rarity 3
 * or more, and OK asks for confirmation when the total would pass the limit.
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
	public class SellCrewConfirmPopupPresenter :SellConfirmPopupPresenterBase<CrewIconMini, CrewModel>
	{
		// workerの売却後のものを先に計算
		int worker = 0;
		
		public override bool IsOverCurrency
		{
			// True when the current workers plus the gain exceed the limit. For example, limit
			// 1000 with 950 held plus 60 gained gives 1010, which is over, so the confirmation
			// popup appears.
			get{ return SingletonClass<GameModel>.Instance.MasterModel.LimitPrimaryMaterial < SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.ResourceWorker) + worker; }
		}
		
		public override string WarningDescription
		{
			get{ return string.Format(TextManager.Get(VELBEVEX.Text.Fleet.OverCurrency), MenuConfig.LowColorCode, TextManager.Get(VELBEVEX.Text.Fleet.Retire));}
		}
		
		/// <summary>
		/// Items and models share indices because Create made one item per model.
		/// </summary>
		public override void SetData(CrewModel[] models)
		{	
			var items = Get;
			for (int i = 0; i < items.Length; i++)
			{			
				items[i].Init(models[i]);
			}
		}
		
		public override void SetSellData(CrewModel[] models)
		{
			// Reset before summing, so calling it again does not double the total. For example,
			// rarities paying 10 and 20 give worker 30.
			worker = 0;
			for (int i = 0; i < models.Length; i++) 
			{
				worker += SingletonClass<GameModel>.Instance.MasterModel.CrewRarityMasterModelList[models[i].Rarity].SellWorker;
			}
			
				view.SellItemView[0].SetPrewView (ImportantItem.ResourceWorker, worker, SingletonClass<GameModel>.Instance.MasterModel.LimitPrimaryMaterial);
				// Only workers are gained, so the second preview slot is hidden.
				view.SellItemView[1].gameObject.SetActive(false);
		}
		
		public override void CheckData(CrewModel[] models)
		{
			// Any crew at rarity 3 or above adds the warning text. Otherwise the warning is set to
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
