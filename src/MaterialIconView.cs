/*
 * Holds a material icon's image, count text and button, plus the warning object that
 * IsShortMaterial shows or hides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class MaterialIconView : MonoBehaviour
			{
				[SerializeField]
				private Image icon;
				[SerializeField]
				private Text quantity;
				[SerializeField]
				private GameObject warning;
				[SerializeField]
				private Button button;

				public Image Icon { get { return icon; } }
				public Text Quantity { get { return quantity; } }
				public Button Button { get { return button; } }
				public void IsShortMaterial(bool isShort)
				{
					warning.SetActive(isShort);
				}

			}
		}
	}
}
