/*
 * A single recommended-ship category tile. Setup stores the category id and shows the category's
 * name from the game's basic ship assets, and SetColor tints the tile green when the fleet has
 * that category, or clear when it does not.
 */
using UnityEngine;

namespace Marine.Menu.Home.Port.Expedition
{
	public class RecommendShip : MonoBehaviour
	{
		[SerializeField]
		private RecommendShipView view = null;

		private int categoryId;
		public int CategoryId { get { return categoryId; } }

		public void Setup(int shipCategory)
		{
			categoryId = shipCategory;
			view.CategoryName.text = GameManager.Instance.BasicAssets.Ship.GetCategory(shipCategory).Name;
		}

		public void SetColor(bool isBelong)
		{
			view.BaseImage.color = isBelong ? Color.green : Color.clear;
		}
	}
}
