/*
 * Shows one required material as an icon and a "have/need" count, or hides the icon and shows
 * "--/--" when the item is null.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using UnityEngine.UI;

	public class FactoryMaterial : MonoBehaviour
	{
		[SerializeField]
		Image icon;

		[SerializeField]
		Text num;

		public void SetData(ItemModel needItem, int num)
		{
            if (needItem != null)
            {
				icon.gameObject.SetActive(true);
				icon.sprite = needItem.Icon;

                // For example, num 2 with Quantity 5 wraps the 2 in a colour tag using
                // MenuConfig.LowColorCode; 5 with 5 stays plain.
                if (num >= needItem.Quantity)
                {
                    this.num.text = string.Format("{0}/{1}", num, needItem.Quantity);
                }
				else
				{
					this.num.text = string.Format("<color={2}>{0}</color>/{1}", num, needItem.Quantity, MenuConfig.LowColorCode);
				}
			}
            else
            {
				icon.gameObject.SetActive(false);
				this.num.text = "--/--";
			}
		}
	}
}
