/*
 * Base presenter for ship list screens on the generic list presenter for ShipModel, holding the
 * detail popup and icon prefabs and a scroll helper; OnAwake sets up sort state.
 */
using UnityEngine;
using Marine.Menu.Popup;
using UnityEngine.UI;
using UnityEngine.Events;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Fleet
{
	public class FleetShipListPresenterBase : FleetListPresenterBase< ShipModel >
	{
		[SerializeField]
		protected DetailShipPopupPresenter detailShipPopupPrefab = default;
		
		[SerializeField]
		protected ShipIconMiddle itemPrefab = default;
		
		protected ScrollAssistant<ShipIconMiddle> scroll = new ScrollAssistant<ShipIconMiddle>();
		
		public virtual void OnAwake( )
		{
			InitSortStatus();
		}
	}
}
