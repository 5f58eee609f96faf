/*
 * Specializes the list filter popup for parts. While FactoryMode is on, it drops the Level and
 * GetTime sort choices. The type filter buttons come from the parts category count and each
 * category's name.
 */
namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// パーツフィルターポップアップのプレゼンター
		/// </summary>
		public class PartsListFilterPopupPresenter : ListFilterPopupPresenterBase
		{
			override protected bool IgnoreSortType(SortType type)
			{
				if (FactoryMode)
				{
					switch (type)
					{
						case SortType.Level: return true;
						case SortType.GetTime: return true;
					}
				}
				return false;
			}

			override protected int GetTypeNum()
			{
				return GameManager.Instance.BasicAssets.Parts.CategoryNum;
			}

			override protected void SetTypeName(int id, ListFilterButtonPresenter button)
			{
				string name = GameManager.Instance.BasicAssets.Parts.GetCategory(id).Name;
				button.SetTypeName(name);
			}
		}
	}
}
