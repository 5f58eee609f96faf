/*
 * Exposes the image that HeaderButton enables to cover a tab that is not on the top layer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet
{
	public class HeaderButtonView : MonoBehaviour
	{
		[SerializeField]
		private Image hiddenPanel;

		public Image HiddenPanel
		{
			get
			{
				return this.hiddenPanel;
			}
		}
	}
}
