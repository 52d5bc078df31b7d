/*
 * Contract for a cache of IResolvable items: one call appends a list, and another returns the
 * cached list.
 */
using System.Collections.Generic;
using SelraNia.Client.Common.Resolve;

namespace SelraNia.Client.Common.IntelliView.Intellisense
{
    public interface ICacheBinder
    {
        void AddIResolvableToList(List<IResolvable> i_IResolvableListToAdd);
        List<IResolvable> GetCacheList();
    }
}
