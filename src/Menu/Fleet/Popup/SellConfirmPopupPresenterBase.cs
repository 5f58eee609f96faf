/*
 * Generic sell-confirmation popup for icons of type T showing models of type M. Show instantiates
 * the prefab, runs Init (items, data, warning, then sell preview), opens it in a popup window that
 * destroys it on close, and wires OK and cancel. Subclasses override the empty hooks and
 * IsOverCurrency, which makes OK ask for confirmation first.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using VELBEVEX;
using VELBEVEX.Text;

using Marine.Menu.Popup;

namespace Marine.Menu.Fleet.Popup
{	
	public class SellConfirmPopupPresenterBase <T, M> : PopupPresenterBase where T: MonoBehaviour
	{
		[SerializeField]
		protected SellConfirmPopupView view;
		
		[SerializeField]
		Marine.Menu.Popup.SimpleYesNoPopupPresenter overCurrencyPopupPrefab;
		
		[SerializeField]
		T prefab;
		
		 /// <summary>
		 /// Filled by Create and read by subclasses through Get.
		 /// </summary>
		 T[] items;
		 
		 protected ScrollAssistant<T> scroll = new ScrollAssistant<T>();
		 
		 public virtual bool IsOverCurrency
		 {
			get{ return false; }
		}
		 
		 public virtual string WarningDescription
		 {
		 	get{ return string.Empty; }
		 }
		 
		public T[] Get
		{
			get{ return items; }
		}
		
		/// <summary>
		/// The scroll gets one item per model, and items then points to the scroll's first
		/// models.Length items. An empty array gives no items.
		/// </summary>
		public virtual T[] Create(M[] models)
		{
			items = new T[models.Length];	
			scroll.Init(view.ScrollRect, prefab, true);
			scroll.Add(items.Length);
			for (int i = 0; i < models.Length; i++) {
				items[i] = scroll.Items[i];				
			}
			return items;
		}
		
		public void Remove()
		{
			scroll.Clear();
		}
		
		/// <summary>
		/// Static in a generic class, so the last opened window is shared per T and M combination.
		/// Close and the cancel handler act on that one.
		/// </summary>
		static PopupWindow window;
		public static void Show(SellConfirmPopupPresenterBase<T, M> prefab, M[] models, System.Action onOk)
		{
			SellConfirmPopupPresenterBase<T, M> popup = GameObject.Instantiate(prefab);
			popup.Init(models);
			
			// The close callback destroys the popup object, so closing the window also tears down
			// the presenter.
			window = PopupWindowManager.Open(popup, () => {

				GameObject.Destroy(popup.gameObject);
				popup = null;
				
			});
			
			popup.SetObserver(() => {
				
				onOk();
				
			});
			
			popup.SetCloseObserver(() => {
				
				SellConfirmPopupPresenterBase<T, M>.window.Close();				
			});			
		}
		
		public static void Close()
		{
			window.Close();
		}
		
		/// <summary>
		/// Create runs first because SetData reads Get. SetSellData runs last and computes the
		/// amount that IsOverCurrency checks when OK is pressed.
		/// </summary>
		public virtual void Init(M[] models)
		{
			Create(models);
			SetData(models);
			CheckData(models);
			SetSellData(models);
		}
		
		public virtual void SetData(M[] model)
		{
			//nothing
		}

		public virtual void CheckData(M[] model)
		{
			//nothing
		}

		public virtual void SetSellData(M[] model)
		{
			//nothing
		}
						
		public void SetObserver(System.Action onClick)
		{
			view.OkButton.OnClickAsObservable().Subscribe( x => 
			{
				
				// When the sale would exceed the limit, onClick only runs after the user accepts a
				// yes/no popup that shows WarningDescription.
				if(!IsOverCurrency)
				{
					onClick();			
				}
				else
				{
					SimpleYesNoPopupPresenter.Create(overCurrencyPopupPrefab, 
					                                 	TextManager.Get(Error.ErrorTitle), 
					                                	WarningDescription, 
					                                    () => {
					
					onClick();
					
				});
				}
				
				
			});
		}
		
		public void SetCloseObserver(System.Action onClick)
		{
			view.CancelButton.OnClickAsObservable().Subscribe( x => {
				
				onClick();			
			});
		}
	}
}
