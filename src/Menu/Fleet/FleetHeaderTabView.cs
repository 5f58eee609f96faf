/*
 * Holds the serialized header buttons and the RectTransform that a selected button is moved under,
 * and exposes both read-only to FleetHeaderTab.
 */
using UnityEngine;

namespace Marine.Menu.Fleet
{
	public class FleetHeaderTabView : MonoBehaviour
	{
		[SerializeField]
		private HeaderButton[] buttons;

		[SerializeField]
		private RectTransform topLayer;

		public HeaderButton[] Buttons
		{
			get
			{
				return this.buttons;
			}
		}

		public RectTransform TopLayer
		{
			get
			{
				return this.topLayer;
			}
		}
	}
}
