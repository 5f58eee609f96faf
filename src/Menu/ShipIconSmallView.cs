/*
 * Adds a category icon and a special-attack mark to the shared small icon view. The mark is shown
 * or hidden by toggling its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class ShipIconSmallView : IconSmallBaseView
	{
		[SerializeField]	private Image	specialMark;
		[SerializeField]	private Image	iconCategory;

		public void SetCategoryNameIcon( Sprite sp )
		{
			iconCategory.sprite = sp;
		}

		public void SetSpecialMark( bool enable )
		{
			specialMark.gameObject.SetActive( enable );
		}
	}
}
