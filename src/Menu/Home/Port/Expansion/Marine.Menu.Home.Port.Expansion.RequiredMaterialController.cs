/*
 * Fills one required-material icon from the item master data, then shows the needed count in white
 * when the player has enough and in red when the stock is short.
 */
namespace Marine.Menu.Home.Port.Expansion
{
	using UnityEngine;
	using UnityEngine.UI;

	public class RequiredMaterialController : ItemIcon 
	{
		[SerializeField]
		private Text requiredCountText;

		public void Setup (int itemId, int itemType, int itemQuantity, bool isEnough)
		{
			ItemModel item = ItemManager.Instance.GetItemModel (itemType, itemId);
			base.Init (item, false);
			this.requiredCountText.text = itemQuantity.ToString();
			this.requiredCountText.color = isEnough ? Color.white : Color.red;
		}
	}
	
}
