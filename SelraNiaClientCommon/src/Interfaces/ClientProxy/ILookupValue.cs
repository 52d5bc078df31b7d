/*
 * Declares account-scoped access to a field's lookup values, which are grouped under a
 * parentLookupID. Both reads and writes return a LookupValueDataSet. Single forms take one value
 * or ID, and Multi forms take an array.
 */
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface ILookupValue
    {
        LookupValueDataSet GetLookupValuesByParent(long accountID, long fieldID, long parentLookupID);
        LookupValueDataSet GetLookupValuesByString(long accountID, long fieldID, long parentLookupID, string like, LookupValueSearchEnum searchType);
	    /// <summary>
	    /// Returns only an int count rather than a dataset.
	    /// </summary>
	    int CountLookupValues(long accountID, long fieldID, long parentLookupID);
        LookupValueDataSet AddLookupValue(long accountID, long fieldID, long parentLookupID, string lookupValue);

        LookupValueDataSet AddLookupValueMulti(long accountID, long fieldID, long parentLookupID, string[] lookupValues);
        LookupValueDataSet SetEnabledState(long accountID, long lookupID, bool on);
        LookupValueDataSet SetEnabledStateMulti(long accountID, long[] lookupIDs, bool on);
        LookupValueDataSet GetLookupValue(long accountID, long lookupID);
        LookupValueDataSet GetLookupValuesByIDs(long accountID, long[] lookupIDs);
        LookupValueDataSet GetLookupValues(long accountID, EntityIDDataSet idDS);
    }
}
