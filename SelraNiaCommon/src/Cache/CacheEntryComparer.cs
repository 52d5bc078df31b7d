/*
 * Adapts CacheEntry ordering to the non-generic IComparer that Array.Sort needs for the object
 * buffer in EntityList.
 */
using System.Collections;

namespace SelraNia.Common.Cache
{
    internal class CacheEntryComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            CacheEntry first = x as CacheEntry;
            CacheEntry second = y as CacheEntry;
            if (first == null)
            {
                return -1;
            }
            if (second == null)
            {
                return 1;
            }

            return first.CompareTo(second);
        }
    }
}
