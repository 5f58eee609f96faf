/*
 * Abstract base for parts list screens on the generic list presenter for PartsModel, giving
 * subclasses prefabs for the detail popup, icon and filter popup, a filter popup field and a
 * scroll helper; OnAwake sets up sort state.
 */
using UnityEngine;
using Marine.Menu.Popup;
using Marine.Menu.Gacha;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet
{
	public abstract class FleetPartsListPresenterBase : FleetListPresenterBase<PartsModel>
	{
		[SerializeField]
		protected DetailPartsPopupPresenter detailPartsPopupPrefab = default;
		
		[SerializeField]
		protected PartsIconMiddle itemPrefab = default;

		[SerializeField]
		protected PartsListFilterPopupPresenter filterPopupPrefab = default;
		protected PartsListFilterPopupPresenter filterPopup;
		
		protected ScrollAssistant<PartsIconMiddle> scroll = new ScrollAssistant<PartsIconMiddle>();
		
		public virtual void OnAwake()
		{
			InitSortStatus();
		}

	}
}
