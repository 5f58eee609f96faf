/*
 * Drives an auto-organization options popup that edits a Data object holding a policy and two bit
 * masks, nation and other. The first Init creates the country buttons and the subclass's other
 * buttons, then subscribes every button. Later Init calls only swap in new data and redraw. Each
 * click changes data and calls UpdateDisp, which redraws focus from the masks and enables OK only
 * when at least one nation bit and one other bit are set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.Text;
using Data = Marine.Menu.Fleet.Edit.FleetAutoOrganaization.Data;

namespace Marine.Menu.Fleet.Popup
{
	public abstract class AutoFleetPopupPresenterBase :PopupPresenterBase
	{
		[SerializeField]
		AutoFleetPopupView view;
		public AutoFleetPopupView View
		{
			get{ return view; }
		}
		
		[SerializeField]
		CommonSelectButton commonButtonParefab;
		
		[SerializeField]
		CommonSelectButton commonCountryButtonParefab;
		
		protected bool isInit = false;
		
		protected CommonSelectButton[] countryButtons;
		
		protected CommonSelectButton[] otherButtons;
		
		protected Edit.FleetAutoOrganaization.Data data = null;
		
		protected Edit.FleetAutoOrganaization.Data prevData = null;

		/// <summary>
		/// Button creation and subscription happen only on the first call. The onOk and onCancel
		/// from that first call stay wired for every later Init, and the arguments of later calls
		/// go unused.
		/// </summary>
		public void Init(Data data, System.Action<Data> onOk, System.Action onCancel)
		{
			if(!isInit)
			{
				// The buttons must exist before SetObserver, because SetObserver loops over
				// countryButtons and otherButtons.
				CreateCountryButton();
				otherButtons = CreateOtherButtons(commonButtonParefab);
				SetObserver(onOk, onCancel);			
			}

			isInit = true;
			// The object from the previous Init is kept so Cancel can restore it. On the very
			// first Init it is null.
			prevData = this.data;
			this.data = data;
			UpdateDisp();
		}
		
		public void SetObserver(System.Action<Data> onOk, System.Action onCancel)
		{
			// OKボタン押下
			view.OkButton.Button().OnClickAsObservable().Subscribe( x => {
				
				// A disabled OK is still clickable here. It shows an error instead of passing data
				// on.
				if(view.OkButton.Enable == true)
				{
					onOk(data);					
				}
				else 
				{
					PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Fleet.NoValidTargetOption));
				}			
				
			});
			
			// キャンセルボタン押下
			view.CancelButton.OnClickAsObservable().Subscribe( x => 
			{
				// Cancel restores the data object from the previous Init, not a copy of the
				// current one, so edits made to the current object stay in it.
				data = prevData;
				onCancel();						
			});
			
			// 方針セレクトボタン押下
			for (int i = 0; i < View.PolicyButtons.Length; i++) 
			{
				CommonSelectButton btn = view.PolicyButtons[i];
				// The index is copied into a local so each closure keeps its own value instead of
				// the shared loop variable.
				int select = i;
				btn.SetObserver(() =>
				{
					data.policy = Edit.FleetAutoOrganaization.IntToPosicy(select);
					UpdateDisp();
				});				
			}
			
			for (int i = 0; i < countryButtons.Length; i++) 
			{
				// Bit 0 is never tied to a button. Button 0 toggles value 2, button 1 toggles 4,
				// button 2 toggles 8, and so on.
				var bit = 1 << (i + 1);
				var btn = countryButtons[i];
				btn.SetObserver(() =>
				{
					if((data.nation & bit) != 0) SubBit(ref data.nation, bit);
					else AddBit(ref data.nation, bit);
					UpdateDisp();
				});			
			}
			
			// 国関連すべてにチェック
			view.CountryAllButton.Button.OnClickAsObservableWithTime(0.5f).Subscribe( x => 
			{			
				bool all = view.CountryAllButton.GetFocus();
				// When the all button is focused, every country is already selected, so the click
				// clears the mask to 0. Otherwise -1 sets every bit, including bits beyond the
				// buttons.
				if(all) data.nation = 0;
				else data.nation = -1;
				UpdateDisp();
			});
			
			for (int i = 0; i < otherButtons.Length; i++) 
			{
				var bit = 1 << (i + 1);
				var btn = otherButtons[i];
				btn.SetObserver(() =>
				{
					if((data.other & bit) != 0) SubBit(ref data.other, bit);
					else AddBit(ref data.other, bit);
					UpdateDisp();
				});	
			}
			
			// その他関連すべてにチェック
			view.OtherAllButton.Button.OnClickAsObservableWithTime(0.5f).Subscribe( x => {
				
				// Same toggle as the country all button: when everything is focused the mask is
				// cleared to 0, otherwise it is set to -1.
				bool all = view.OtherAllButton.GetFocus();
				if(all) data.other = 0;
				else data.other = -1;
				UpdateDisp();
			});
			
			// 初期化ボタン
			view.InitButton.OnClickAsObservable().Subscribe( x => {
				
				data.SetDefault();	
				UpdateDisp();
			});
		}
		
		public void AddBit(ref int filter, int bit)
		{
			// OR sets the bit. For example, filter 2 with bit 8 gives 10.
			filter = filter | bit;
		}
		
		public void SubBit(ref int filter, int bit)
		{
			// AND with the complement clears the bit. For example, filter 10 with bit 8 gives 2.
			filter = filter & ~bit;
		}
		
		/// <summary>
		/// Recomputes every button's focus from data alone, so it is safe to call after any change.
		/// is0 and is1 record whether any nation or other bit is set; is0All and is1All stay true
		/// only while every button in the group is set.
		/// </summary>
		void UpdateDisp()
		{
			bool is0 = false;
			bool is0All = true;
			bool is1 = false;
			bool is1All = true;
			
			// 方針
			int index = data.policy.GetHashCode();
			for (int i = 0; i < View.PolicyButtons.Length; i++) 
			{
				View.PolicyButtons[i].SetFocus(i == index);
			}
			
			// 国
			for (int i = 0; i < countryButtons.Length; i++) 
			{
				// This cast yields null if a country button is not a CommonSelectCountryButton.
				var btn = countryButtons[i] as CommonSelectCountryButton;
				bool is0Focus = (data.nation &  1 << (i + 1)) == 0 ? false : true;
				btn.SetFocus(is0Focus);
				is0 =  is0Focus ? true : is0;
				is0All =  !is0Focus ?  false : is0All;
			}
			View.CountryAllButton.SetFocus(is0All);
			
			// その他
			for (int i = 0; i < otherButtons.Length; i++) 
			{
				var btn = otherButtons[i];
				bool is1Focus = (data.other &  1 << (i+1)) == 0 ? false : true;
				btn.SetFocus(is1Focus);
				is1 =  is1Focus ? true : is1;
				is1All =  !is1Focus ? false : is1All;
			}
			View.OtherAllButton.SetFocus(is1All);

			// For example, nation 2 with other 0 leaves OK disabled until some other bit is set.
			view.OkButton.Enable = is1 && is0;
		}
		
		/// <summary>
		/// Subclasses build and parent the "other" buttons. Their array order decides which bit
		/// each button toggles.
		/// </summary>
		protected abstract CommonSelectButton[] CreateOtherButtons(CommonSelectButton prefab);
		
		void CreateCountryButton()
		{
			var max = SingletonClass<GameModel>.Instance.MasterModel.MaxCountry;
			countryButtons = new CommonSelectButton[max];
			var parent = view.CountryButtonParent;
			int arrayIndex = 0;
			// Country ids start at 1, so index k holds country k+1, and its flag sprite comes from
			// that country's resource.
			for (int i = 1; i <= max; i++, arrayIndex++)
			{
				var btn = GameObject.Instantiate(commonCountryButtonParefab);
				var res = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetCountryResource(i);
				var sprite = res.FilterFlag;
				btn.SetButtonImage(sprite);
				btn.transform.SetParent(parent, false);
				countryButtons[arrayIndex] = btn;
			}
		}
	}
}
