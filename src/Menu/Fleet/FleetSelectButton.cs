/*
 * Sets the select button's label from the fleet selection status. Assign and Change give the same
 * text: the fleet label for a ship button and the deployment label otherwise. Release gives the
 * remove label. Any other status leaves the label unchanged.
 */
using UnityEngine;
using VELBEVEX;
using VELBEVEX.Text;
using UnityEngine.UI;

namespace Marine.Menu.Fleet
{
	public class FleetSelectButton : CommonButton
	{
		[SerializeField]
		private Text title = null;
		[SerializeField]
		private bool isShip;
		[SerializeField]
		private bool isCrew;

		public void SetTitle(FleetModelManager.SelectStatus status)
		{
			switch (status)
			{
			case FleetModelManager.SelectStatus.Assign:
				this.title.text = ((!this.isShip) ? TextManager.Get(VELBEVEX.Text.Fleet.Deployment) : TextManager.Get(VELBEVEX.Text.Fleet.Fleet));
				break;
			case FleetModelManager.SelectStatus.Change:
				this.title.text = ((!this.isShip) ? TextManager.Get(VELBEVEX.Text.Fleet.Deployment) : TextManager.Get(VELBEVEX.Text.Fleet.Fleet));
				break;
			case FleetModelManager.SelectStatus.Release:
				this.title.text = TextManager.Get(VELBEVEX.Text.Fleet.Remove);
				break;
			}
		}
	}
}
