using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// One tab of a TabManager: a label (text, image or country flag), a cover shown while the tab
	/// is not selected and a badge.
	/// </summary>
	public class TabButton : MonoBehaviour
	{
		[SerializeField] private Button		button;
		[SerializeField] private Text		text;
		[SerializeField] private Image		image;
		[SerializeField] private Image		flag;
		[SerializeField] private GameObject	cover;
		[SerializeField] private GameObject	badge;
		[SerializeField] private Text		badgeText;

		public Button Button { get { return button; } }

		public void InitNormal( string text )
		{
			SetText( text );
			image.gameObject.SetActive( false );
			flag.gameObject.SetActive( false );
			SetBadge( false );
		}

		public void InitNormal( Sprite sprite )
		{
			text.gameObject.SetActive( false );
			image.sprite = sprite;
			image.gameObject.SetActive( true );
			flag.gameObject.SetActive( false );
			SetBadge( false );
		}

		/// <summary>
		/// The flag and name come from the country resource.
		/// </summary>
		public void InitCountry( int countryId )
		{
			var resource = GameManager.Instance.BasicAssets.GetCountryResource( countryId );
			SetText( resource.Name );
			flag.sprite = resource.TabFlag;
			flag.gameObject.SetActive( true );
			image.gameObject.SetActive( false );
			SetBadge( false );
		}

		public void SetText( string text )
		{
			this.text.text = text;
			this.text.gameObject.SetActive( true );
		}

		/// <summary>
		/// Covered while another tab is selected.
		/// </summary>
		public void SetCover( bool isCover )
		{
			cover.SetActive( isCover );
		}

		public void SetBadge( bool isSet )
		{
			badge.SetActive( isSet );
		}

		public void SetNumberOnBadge( int num )
		{
			badgeText.text = num.ToString();
		}

		public void SetTextOnBadge( string text )
		{
			badgeText.text = text;
		}
	}
}
