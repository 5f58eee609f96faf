/*
 * Builds the "other" filter buttons of the auto-organization popup: one button per ship category,
 * each labelled with that category's name.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Popup
{
	public class AutoFleetOrganizationPopupPresenter :AutoFleetPopupPresenterBase
	{
		protected override CommonSelectButton[] CreateOtherButtons(CommonSelectButton prefab)
		{
			var max = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.CategoryNum;
			var parent = View.OtherButtonParent;
			var array = new CommonSelectButton[max];
			int arrayIndex = 0;
			// Category ids run from 1 to max while the array starts at 0. So the button at index k
			// stands for category k+1, and the base class ties it to bit 1 << (k+1).
			for (int i = 1; i <= max; i++, arrayIndex++)
			{
				var btn = GameObject.Instantiate(prefab);
				var name = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetCategory(i).Name;
				btn.SetLabel(name);
				btn.transform.SetParent(parent, false);
				array[arrayIndex] = btn;
			}
			return array;
		}
	}
}
