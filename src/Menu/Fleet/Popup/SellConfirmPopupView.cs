/*
 * Exposes the sell confirmation popup's labels, OK and cancel buttons, scroll area and resource
 * preview views to its presenters.
 */
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Fleet.Sell;

namespace Marine.Menu.Fleet.Popup
{
	public class SellConfirmPopupView :MonoBehaviour
	{
		[SerializeField]
		Text titleLabel;
		public Text TitleLabel 
		{
			get{ return titleLabel; }
		}

		[SerializeField]
		Text subTitleLabel;		
		
		[SerializeField]
		Button okButton;		
		public Button OkButton
		{
			get{ return okButton; }
		}
		
		[SerializeField]
		Button cancelButton;
		public Button CancelButton
		{
			get{ return cancelButton; }
		}
		
		
		[SerializeField]
		Text warningText;

		[SerializeField]
		ScrollRect scrollRect;
		public ScrollRect ScrollRect
		{
			get{ return scrollRect; }
		}

		/// <summary>
		/// Slot 0 shows the resource preview; single-resource presenters hide slot 1.
		/// </summary>
		[SerializeField]
		FleetSellItemView[] FleetSellItemView;
		public FleetSellItemView[] SellItemView
		{
			get{ return FleetSellItemView; }
		}
	
		public void SetSubTitle(string str)
		{	
			subTitleLabel.text = str;			
		}
		
		public void SetWarningText(string str)
		{
			warningText.text = str;
		}
	}
	
}
