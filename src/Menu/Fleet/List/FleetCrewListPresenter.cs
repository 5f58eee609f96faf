/*
 * Fills the crew list screen. The crew matching the current filter are sorted ascending and loaded
 * into a scroll, and the view's counter shows how many passed the filter next to the player's crew
 * limit.
 */
using UnityEngine;


namespace Marine.Menu.Fleet.List
{
	public class FleetCrewListPresenter :FleetCrewListPresenterBase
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
			CrewModel[] crewList = SingletonClass<GameModel>.Instance.GetSortedCrewList(data, SortingBelongType.Ascending, null);
			sortedNum = crewList.Length;

			scroll.Init(view.Scroll, itemPrefab, true);
			// Load gets only the item count. The callback binds each scroll item to the crew at
			// the same index of crewList: long-press opens details from the icon itself, and a
			// separate detail button works on a plain press.
			scroll.Load(sortedNum, (item, index) => 
			{  
				var model = crewList[index];	
				item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
				item.SetFilterData(data);
				item.SetDetailButton(model, IconMiddleBase.DetailButtonMode.Press);
			
			});
						
			allNum = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.CrewCount;
		
			view.NoValidItem.SetEnable(sortedNum);			
			// For example, 12 crew passing the filter with a limit of 100 show 12 and 100.
			view.SetItemNumber(sortedNum, allNum);
		}
	}
}
