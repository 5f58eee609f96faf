/*
 * Holds the category name text and background image of one recommended-ship tile, assigned in the
 * inspector; RecommendShip writes the name and tints the image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Expedition
{
	public class RecommendShipView : MonoBehaviour
	{
		[SerializeField]
		private Text categoryName;
        public Text CategoryName
        {
            get { return categoryName; }
        }

		[SerializeField]
		private Image baseImage;
        public Image BaseImage
        {
            get { return baseImage; }
        }
	}
}
