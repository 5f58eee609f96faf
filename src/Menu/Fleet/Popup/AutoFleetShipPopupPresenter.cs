/*
 * Builds two "other" filter buttons for the ship auto-organization popup, labelled crew and parts.
 * Each button toggles one bit of the other mask in the base class.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Popup
{
	public class AutoFleetShipPopupPresenter :AutoFleetPopupPresenterBase
	{
		protected override CommonSelectButton[] CreateOtherButtons(CommonSelectButton prefab)
		{
			int max = 2;
			var array = new CommonSelectButton[max];
			var parent = View.OtherButtonParent;
			for (int i = 0; i < max; i++)
			{
				array[i] = GameObject.Instantiate(prefab);
				// Each index is cast to ShipOption, so each label goes to the position equal to
				// its enum value. Position 0 toggles bit value 2 and position 1 toggles 4. A value
				// with no matching case keeps the prefab's label.
				switch ((ShipOption)i)
				{
				case ShipOption.Crew:
					array[i].SetLabel(TextManager.Get(VELBEVEX.Text.Fleet.Crew));
					break;
				case ShipOption.Parts:
					array[i].SetLabel(TextManager.Get(VELBEVEX.Text.Fleet.Parts));
					break;
				}
				array[i].transform.SetParent(parent, false);
			}
			return array;
		}
	}
}
