/*
 * Bundles a list screen's filter masks, one int per FilterType name, with its main and sub sort
 * types and sort order. The constructor and ResetFilter set every mask to -1, whose bits are all
 * set, so every bit test passes until a mask is narrowed.
 */
namespace Marine
{
    public struct ListFilterData
    {
        public int[] filters;
        public SortType sortTypeMain;
        public SortType sortTypeSub;
        public SortingOrderType sortOrder;

        public ListFilterData(SortType sortTypeMain, SortType sortTypeSub, SortingOrderType order)
        {
            filters = null;
            this.sortTypeMain = sortTypeMain;
            this.sortTypeSub = sortTypeSub;
            sortOrder = order;

            ResetFilter();
        }

        public void ResetFilter()
        {
            if (filters == null)
            {
                filters = new int[System.Enum.GetNames(typeof(FilterType)).Length];
            }
            for (int ii = 0; ii < filters.Length; ++ii)
            {
                filters[ii] = -1;
            }
        }

        public void SetData(ListFilterData data)
        {
            this = data;
            // A new array keeps this copy from sharing masks with data; data.filters must be
            // non-null and no longer than the FilterType count.
            filters = new int[System.Enum.GetNames(typeof(FilterType)).Length];
            data.filters.CopyTo(filters, 0);
        }

        public bool Equals(ListFilterData data)
        {
            if (sortTypeMain != data.sortTypeMain) return false;
            if (sortOrder != data.sortOrder) return false;

            return true;
        }
    }
}
