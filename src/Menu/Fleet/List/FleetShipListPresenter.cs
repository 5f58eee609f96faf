/*
 * Fills the ship list screen. Ships sorted ascending under the filter go into a scroll of icons,
 * and the view's counter shows how many are listed next to the player's ship limit.
 */
using UnityEngine;

namespace Marine.Menu.Fleet.List
{
	public class FleetShipListPresenter :FleetShipListPresenterBase
	{
		[SerializeField]
		FleetListView view;
		
		public void OnInitialize()
		{
			CreateItem(FilterData);
		}

		public void OnLoadCompleted()
		{
		}

		public override void CreateItem(ListFilterData data)
		{
			ShipModel[] shipList = SingletonClass<GameModel>.Instance.GetSortedShipList(data, SortingBelongType.Ascending, null);
			sortedNum = shipList.Length;
			
			scroll.Init(view.Scroll, itemPrefab, true);
			// Each scroll item at an index is bound to the ship at the same index of shipList:
			// long-press on the icon for details, and a plain press on its detail button.
			scroll.Load(sortedNum, (item, index) => 
			{  
				var model = shipList[index];	
				item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
				item.SetFilterData(data);
				item.SetDetailButton(model, IconMiddleBase.DetailButtonMode.Press);
				
			});
						
			allNum = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.ShipCount;
			
			view.NoValidItem.SetEnable(sortedNum);			
			// For example, 25 listed ships with a limit of 200 show 25 and 200.
			view.SetItemNumber(sortedNum, allNum);
		}
	}
}
