/*
 * Filters and sorts an array of items for a list screen, with subclasses supplying each item's
 * filter bits, comparisons, ignore test and belong grouping. Do stores the filter data and ignore
 * list, picks the ascending or descending combiner, keeps items matching all three masks, sorts by
 * a main key plus a belong sub key, then passes the list to SortBelong. The comparisons sit in
 * static fields shared by every sorter of the same T and are set anew inside each Do.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Marine
{
    public abstract class SortFilterBase<T>
    {
        /// <summary>
        /// Static so the static combiners can reach them; SetIsAscending and SetSortFunction must
        /// both run before list.Sort.
        /// </summary>
        private static System.Comparison<T> sortFunction;
        private static System.Comparison<T> sortFunctionMain;
        private static System.Comparison<T> sortFunctionSub;

        private T[] items = null;
        private long[] ignoreList = null;
        private ListFilterData data;

        protected const float DurabilityRate = 0.5f;

        protected abstract int GetItemFilterNation(T item);
        protected abstract int GetItemFilterType(T item);
        protected abstract int GetItemFilterRarity(T item);

        protected abstract System.Comparison<T> GetSortFunction(SortType type);

        protected abstract bool IsIgnore(T item);
        protected abstract List<T> SortBelong(List<T> list, SortingBelongType type);

        private List<T> list = new List<T>();

        public T[] Do(T[] items, ListFilterData data, SortingBelongType type, long[] ignoreList = null)
        {
            this.data = data;
            this.ignoreList = ignoreList;

            InitCommon(items);
            DoFilter();
            DoSort();
            list = SortBelong(list, type);

            return list.ToArray();
        }

        protected void InitCommon(T[] items)
        {
            this.items = items;
            SetIsAscending(data.sortOrder == SortingOrderType.Ascending);
        }

        private void DoFilter()
        {
            list.Clear();
            // A mask passes an item when it shares a bit with the item's bit: with nationFilter 6,
            // country 2 gives bit 4 and passes, country 0 gives bit 1 and is skipped; a mask of 0
            // drops every item not ignored.
            int nationFilter = data.filters[FilterType.Country.GetHashCode()];
            int typeFilter = data.filters[FilterType.Type.GetHashCode()];
            int rarityFilter = data.filters[FilterType.Rarity.GetHashCode()];

            for (int ii = 0; ii < items.Length; ++ii)
            {
                var it = items[ii];
                // フィルタ無視リスト
                // null なら無視判定しない。
                if (ignoreList != null)
                {
                    // Ignored items skip all three masks and are always kept.
                    if (IsIgnore(it))
                    {
                        list.Add(it);
                        continue;
                    }
                }

                // 国
                if ((nationFilter & GetItemFilterNation(it)) == 0) continue;
                // 艦種
                if ((typeFilter & GetItemFilterType(it)) == 0) continue;
                // レアリティ
                if ((rarityFilter & GetItemFilterRarity(it)) == 0) continue;

                list.Add(it);
            }
        }

        /// <summary>
        /// Linear scan over ignoreList; callers must only use it while ignoreList is set, as
        /// DoFilter does.
        /// </summary>
        protected bool FilterIgnore(long id)
        {
            // 艦船ID一致したらtrue
            for (int j = 0; j < ignoreList.Length; j++)
            {
                if (id == ignoreList[j])
                {
                    return true;
                }
            }
            return false;
        }

        private void DoSort()
        {
            SetSortFunction();
            list.Sort(sortFunction);
        }

        private void SetSortFunction()
        {
            sortFunctionMain = GetSortFunction(data.sortTypeMain);
            // The sub key is always the Belong comparison; data.sortTypeSub is not read here.
            sortFunctionSub = GetSortFunction(SortType.Belong);
        }

        protected void SetIsAscending(bool isAscending)
        {
            if (isAscending)
            {
                sortFunction = SortFunctionAscending;
            }
            else
            {
                sortFunction = SortFunctionDescending;
            }
        }

        private static int SortFunctionAscending(T x, T y)
        {
            int main = sortFunctionMain(x, y);
            int sub = sortFunctionSub(x, y);

            // Clamping keeps the main key dominant: main 5 and sub -3 give 100 - 1 = 99, so sub
            // only decides when main is 0.
            return Mathf.Clamp(main, -1, 1) * 100 + Mathf.Clamp(sub, -1, 1);
        }

        private static int SortFunctionDescending(T x, T y)
        {
            // Only the main key is reversed; the belong sub key keeps ascending order.
            int main = -1 * sortFunctionMain(x, y);
            int sub = sortFunctionSub(x, y);

            return Mathf.Clamp(main, -1, 1) * 100 + Mathf.Clamp(sub, -1, 1);
        }

        protected static int MakeFilterBit(int data)
        {
            return 1 << data;
        }
    }
}
