namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// 船舶フィルターポップアップのプレゼンター
		/// </summary>
		public class ShipListFilterPopupPresenter : ListFilterPopupPresenterBase
		{
			/// <summary>
			/// In factory mode the ship list also drops over-limit and belong sorting, on top of
			/// the two that parts drop.
			/// </summary>
			override protected bool IgnoreSortType(SortType type)
			{
				if (FactoryMode)
				{
					switch (type)
					{
						case SortType.Level: return true;
						case SortType.GetTime: return true;
						case SortType.OverLimit: return true;
						case SortType.Belong: return true;
					}
				}
				return false;
			}

			override protected int GetTypeNum()
			{
				// The button count follows the ship category count.
				return GameManager.Instance.BasicAssets.Ship.CategoryNum;
			}

			override protected void SetTypeName(int id, ListFilterButtonPresenter button)
			{
				string name = GameManager.Instance.BasicAssets.Ship.GetCategory(id).Name;
				button.SetTypeName(name);
			}
		}
	}
}
