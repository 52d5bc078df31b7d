/*
 * Declares lookup value operations scoped by field and parent lookup: listing, text search,
 * counting, bulk add, enabling, sorting and renaming. Bulk calls return the values as a list.
 */
using System.Collections.Generic;
using SelraNia.Common.Types;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.API
{
    public interface ILookupValueLogic
    {
        List<LookupValue> GetLookupValuesByParent(long fieldID, long parentLookupID);
        List<LookupValue> GetLookupValuesByString(long fieldID, long parentLookupID, string like, LookupValueSearchEnum searchType);
        int CountLookupValues(long fieldID, long parentLookupID);
        List<LookupValue> AddLookupValueMulti(long fieldID, long parentLookupID, string[] lookupValues);
        /// <summary>
        /// One on flag applies to every ID in the array.
        /// </summary>
        List<LookupValue> SetEnabledStateMulti(long[] lookupIDs, bool on);
        LookupValue GetLookupValue(long lookupID);
        List<LookupValue> GetLookupValuesByIDs(long[] lookupIDs);
        List<LookupValue> GetLookupValues(EntityIDDataSet idDS);
        /// <summary>
        /// SetSortOrder and SetLookupValues take an ID array beside an array of new sort indexes or
        /// values.
        /// </summary>
        List<LookupValue> SetSortOrder(long fieldID, long[] lookupIDs, int[] sortIndexes);
        List<LookupValue> SetLookupValues(long fieldID, long[] lookupIDs, string[] values);
    }
}
