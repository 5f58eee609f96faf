/*
 * Shows the result of a ship sale, crew retirement or parts dismantling. Show instantiates the
 * prefab, fills the result slots from the int values passed in, sets the title and description for
 * the sale type, opens the popup in a window that destroys it on close, and wires the cancel
 * button to close that window.
 */
using System;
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
	/// <summary>
	/// Popup that reports what a completed sale produced.
	/// </summary>
	public class SellResultPopupPresenter :PopupPresenterBase
	{
		public enum SellType
		{
			Ship,
			Crew,
			Parts
		}
		
		[SerializeField]
		SellResultPopupView view;
		
		/// <summary>
		/// The number of result values depends on the type. Ship reads two, money first and
		/// exchange points second. Crew and Parts read only the first, and extra values are
		/// ignored.
		/// </summary>
		public static void Show(SellResultPopupPresenter prefab, SellType sellType, params int[] result)
		{
			SellResultPopupPresenter popup = GameObject.Instantiate(prefab);
			
			switch (sellType)
			{
				case SellType.Ship:
					// For example, Show(prefab, SellType.Ship, 1200, 30) shows 1200 money and 30
					// exchange points.
					popup.Init(result[0], result[1], sellType);
					break;
				
				case SellType.Parts:
				case SellType.Crew:
					// Crew and Parts share the one-value overload, which picks the resource from
					// the type.
					popup.Init(result[0], sellType);
					break;
			}
			
			popup.SetDescription(sellType);
			
			// The window's close callback destroys the popup object, and the close button below
			// triggers it through this window reference.
			var view = PopupWindowManager.Open(popup, () => {
				
				GameObject.Destroy(popup.gameObject);
				popup = null;
				
			});
			
			popup.SetCloseObserver(() => {
				
				view.Close();
				
			});		
		}
		
		/// <summary>
		/// Fills both slots, money in slot 0 and exchange points in slot 1. The sellType argument
		/// is not read here.
		/// </summary>
		public virtual void Init(int beforeCurrency, int beforeExchangePoint, SellType sellType)
		{
			view.SellItemView[0].SetResult(ImportantItem.CurrencyMoney, beforeCurrency);
			view.SellItemView[1].SetResult(ImportantItem.CurrencyExchange, beforeExchangePoint);
		}
		
		/// <summary>
		/// Crew shows workers and every other type shows screws. Slot 1 is hidden because only one
		/// resource is reported.
		/// </summary>
		public virtual void Init(int before, SellType sellType)
		{
			if (sellType == SellType.Crew) 
			{
				view.SellItemView[0].SetResult(ImportantItem.ResourceWorker, before);
			}
			else
			{
				view.SellItemView[0].SetResult(ImportantItem.ResourceScrew, before);
			}
			
			view.SellItemView[1].gameObject.SetActive(false);
		}

		/// <summary>
		/// The title and description templates are filled with the action word: sell for ships,
		/// retire for crew, dismantle for parts.
		/// </summary>
		public void SetDescription(SellType sellType)
		{
			switch (sellType)
			{
				case SellType.Ship:
					view.TitleLabel.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.DoneResult), TextManager.Get(VELBEVEX.Text.Fleet.Sell));
					view.Description.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.Done), TextManager.Get(VELBEVEX.Text.Fleet.Sell));
					break;
				
				case SellType.Crew:
					view.TitleLabel.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.DoneResult), TextManager.Get(VELBEVEX.Text.Fleet.Retire));
					view.Description.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.Done), TextManager.Get(VELBEVEX.Text.Fleet.Retire));
					break;
				
				case SellType.Parts:
					view.TitleLabel.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.DoneResult), TextManager.Get(VELBEVEX.Text.Fleet.Dismantling));
					view.Description.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.Done), TextManager.Get(VELBEVEX.Text.Fleet.Dismantling));
					break;
			}
		}
						
		/// <summary>
		/// Each call adds another subscription to the cancel button.
		/// </summary>
		public void SetCloseObserver(System.Action onClick)
		{
			view.CancelButton.OnClickAsObservable().Subscribe( x => {
				
				onClick();			
			});
		}
	}
}
