/*
 * Supplies crew-specific data to the shared filter popup base. Type buttons come from crew
 * positions, one per position, each labelled with that position's name.
 */
using UnityEngine;

namespace Marine.Menu
{
    public class CrewListFilterPopupPresenter : ListFilterPopupPresenterBase
    {

        protected override bool IgnoreSortType(SortType type)
        {
            // The GetTime sort is hidden only in factory mode; every other sort type stays
            // available.
            if (FactoryMode)
            {
                // 工廠モードでは研究時間ソートは使用しない
                if (type == SortType.GetTime) return true;
            }
            return false;
        }

        protected override int GetTypeNum()
        {
            return GameManager.Instance.BasicAssets.Crew.PositionNum;
        }

        protected override void SetTypeName(int id, ListFilterButtonPresenter button)
        {
            var name = GameManager.Instance.BasicAssets.Crew.GetPosition(id).Name;
            button.SetTypeName(name);
        }
    }
}
