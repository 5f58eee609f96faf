/*
 * Exposes the auto-organization popup's parts to its presenter: OK, cancel and reset buttons, the
 * fixed policy buttons, the two all buttons, and the parents that receive the country and "other"
 * buttons created at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Popup
{
	public class AutoFleetPopupView :MonoBehaviour
	{
		[SerializeField]
		CommonButton okButton;
		public CommonButton OkButton
		{
			get{ return okButton; }
		}
		
		[SerializeField]
		Button cancelButton;
		public Button CancelButton
		{
			get{ return cancelButton; }
		}
		
		/// <summary>
		/// Order matters here. The button at position i sets the policy converted from i, and it is
		/// focused when the policy's enum value equals i.
		/// </summary>
		[SerializeField]
		CommonSelectButton[] policyButtons;
		public CommonSelectButton[] PolicyButtons
		{
			get{ return policyButtons; }
		}
		
		/// <summary>
		/// The presenter instantiates one country button per country under this transform.
		/// </summary>
		[SerializeField]
		Transform countryButtonParent;
		public Transform CountryButtonParent
		{
			get{ return countryButtonParent; }
		}
		
		[SerializeField]
		Transform otherButtonParent;
		public Transform OtherButtonParent
		{
			get{ return otherButtonParent; }
		}
		
		[SerializeField]
		CommonSelectButton countryAllButton;
		public CommonSelectButton CountryAllButton
		{
			get{ return countryAllButton; }
		}
		
		[SerializeField]
		CommonSelectButton otherAllButton;
		public CommonSelectButton OtherAllButton
		{
			get{ return otherAllButton; }
		}
		
		[SerializeField]
		Button initButton;
		public Button InitButton
		{
			get{ return initButton; }
		}
	}
}
