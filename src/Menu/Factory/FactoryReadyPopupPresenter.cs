/*
 * Fills and drives the popup that finishes a ship or parts build early by spending a shortcut
 * item. Both Init overloads only choose texts and pack them with the items and time into InitData.
 * InitCommon then writes the view, picks Ticket or Ingot from the shortcut item's type and wires
 * the buttons. OK calls onOk with that shortcut and the needed item's Id, or shows an error once
 * the view's countdown has set isCompleted, or otherwise opens the ingot purchase popup.
 */
using System;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Popup;

namespace Marine.Menu.Factory
{
	public class FactoryReadyPopupPresenter : PopupPresenterBase
	{
		[SerializeField]
		private FactoryReadyPopupView view;

		[SerializeField]
		private ConfirmIngotPurchasePopupPresenter ingotPurchasePopup;

		/// <summary>
		/// Set by the view's countdown callback. It is read only when OK is disabled, to choose the
		/// error over the purchase popup.
		/// </summary>
		private bool isCompleted;

		private struct InitData
		{
			public string Target;
			public string Header;
			public string Ask;
			public ItemModel NeedItem;
			public ItemModel ShortcutItem;
			public long Time;
			public string CompletedText;
		}

		public void Init( ItemModel needItem, ItemModel shortcutItem ,ShipModel model, long time, Action<Shortcut, int> onOk, Action onClose )
		{
			InitData data = new InitData();
			data.Target = string.Format( "★{0} {1} {2}", model.Rarity, model.CategoryName, model.Name );
			data.Header = TextManager.Get( VELBEVEX.Text.Factory.ReadyHeaderShip );
			data.Ask = string.Format( TextManager.Get( VELBEVEX.Text.Factory.ReadyTextShip ), shortcutItem.Name );
			data.NeedItem = needItem;
			data.ShortcutItem = shortcutItem;
			data.Time = time;
			data.CompletedText = TextManager.Get( VELBEVEX.Text.Factory.AlreadyFactoryShip );
			
			InitCommon( data, onOk ,onClose );
		}

		public void Init( ItemModel needItem, ItemModel shortcutItem ,PartsModel model, long time, Action<Shortcut, int> onOk, Action onClose )
		{
			InitData data = new InitData();
			data.Target = string.Format( "★{0} {1} {2}", model.Rarity, model.TypeName, model.Name );
			data.Header = TextManager.Get( VELBEVEX.Text.Factory.ReadyHeaderParts );
			data.Ask = string.Format( TextManager.Get( VELBEVEX.Text.Factory.ReadyTextParts ), shortcutItem.Name );
			data.NeedItem = needItem;
			data.ShortcutItem = shortcutItem;
			data.Time = time;
			data.CompletedText = TextManager.Get( VELBEVEX.Text.Factory.AlreadyFactoryParts );
			
			InitCommon( data, onOk ,onClose );
		}

		private void InitCommon( InitData data, Action<Shortcut, int> onOk, Action onClose )
		{
			view.HeaderText.text = data.Header;
			// TargetText may be unassigned in a layout, so it is written only when present.
			if ( view.TargetText != null )
			{
				view.TargetText.text = data.Target;
			}
			view.AskText.text = data.Ask;

			ItemModel item = data.ShortcutItem;
			ItemModel myItem = SingletonClass<ItemManager>.Instance.GetItemModel( item.Type, item.Id );
			view.SetNeedShortcutItem( item, myItem );
			view.SetMyShortcutItem( myItem );

			Shortcut shortcut = Shortcut.Ticket;
			// Any shortcut item whose Type differs from the Ingot value is treated as a ticket.
			if ( item.Type == ItemType.Ingot.GetHashCode() )
			{
				shortcut = Shortcut.Ingot;
				view.ShortcutItemType.text = TextManager.Get( VELBEVEX.Text.Factory.ShortcutItemTypeIngot );
			}
			else
			{
				view.ShortcutItemType.text = TextManager.Get( VELBEVEX.Text.Factory.ShortcutItemTypeTicket );
			}

			// 0 is sent as the blueprint id when no needed item is given.
			int blueprintId = 0;
			if ( data.NeedItem != null )
			{
				blueprintId = data.NeedItem.Id;
			}

			// 完成ボタン
			var okb = view.OkButton;
			// Enabled only when owned shortcut items cover the need; 2 owned against 3 needed
			// leaves it disabled.
			okb.Enable = item.Quantity <= myItem.Quantity;
			okb.Button().OnClickAsObservableWithTime( 0.5f ).Subscribe(_ =>
				{
					if( okb.Enable )
					{
						onOk( shortcut, blueprintId );
					}
					else if( isCompleted )
					{
						PopupWindowManager.Error( data.CompletedText, onClose );
					}
					else
					{
						ShowIngotPuchasePopup( item.Quantity, ()=>
						{
							// After a purchase, the enable state and counts are recomputed from
							// the same myItem object fetched above, without fetching it again.
							okb.Enable = item.Quantity <= myItem.Quantity;
							view.SetNeedShortcutItem( item, myItem );
							view.SetMyShortcutItem( myItem );
						});
					}
				});

			view.CloseButton.OnClickAsObservableWithTime( 0.5f ).Subscribe( _ => onClose() );

			if ( data.NeedItem != null )
			{
				// 現在所持材料設定
				ItemModel base_ = data.NeedItem;

				var itemModel = SingletonClass<ItemManager>.Instance.GetItemModel( base_.Type, base_.Id );
				view.SetMaterialData( base_, itemModel.Quantity );
			}


			// 完成時間
			view.SetFactoryTime( data.Time, () => isCompleted = true );
		}
		
		
		// 石不足ポップアップ表示
		public void ShowIngotPuchasePopup( int requiredIngot, Action onPurchase )
		{
			ConfirmIngotPurchasePopupPresenter.Create( ingotPurchasePopup, requiredIngot, onPurchase );
		}
	}
}
