/*
 * Fills the parts list screen. Parts sorted ascending under the filter go into a scroll of icons,
 * and the view's counter shows the listed count next to the player's parts limit.
 */
using UnityEngine;

namespace Marine.Menu.Fleet.List
{
	public class FleetPartsListPresenter :FleetPartsListPresenterBase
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
			PartsModel[] partsList = SingletonClass<GameModel>.Instance.GetSortedPartsList(FilterData, SortingBelongType.Ascending, null);
			sortedNum = partsList.Length;
			
			scroll.Init(view.Scroll, itemPrefab, true);
			// Each scroll item at an index is bound to the part at the same index of partsList:
			// long-press on the icon for details, and a plain press on its detail button.
			scroll.Load(sortedNum, (item, index) => 
			{  
				var model = partsList[index];	
				item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
				item.SetFilterData(data);
				item.SetDetailButton(model, IconMiddleBase.DetailButtonMode.Press);				
				
			});
			
			allNum = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.PartsCount;
			
			view.NoValidItem.SetEnable(sortedNum);			
			// For example, 40 listed parts with a limit of 300 show 40 and 300.
			view.SetItemNumber(sortedNum, allNum);
		}
	}
}
