using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Cache;
using SelraNia.Common.DataSets;
using System.Diagnostics;

namespace SelraNia.Common.Entities
{
  /// <summary>
  /// Lookup value cache with no account parameter; it always reads Wrapper.AccountCache.
  /// </summary>
  public class LookupValueCache
  {
    #region members

    /// <summary>
    /// Cache Wrapper holds AccountCache for every account
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static CacheWrapper<LookupValueCache> Wrapper = new CacheWrapper<LookupValueCache>();
    #endregion members

    #region GetLookupValue
    /// <summary>
    /// Extracts a LookupValue from the Cache if it exists, otherwise
    /// it's added to the Cache.
    /// WARNING:
    /// When using SQLiteCache the Cache is for the current 
    /// Unit Of Work only, do not try to use it anywhere else.
    /// </summary>
    /// <param name="lookupValueID"></param>
    /// <returns></returns>
    public static LookupValue GetLookupValue(long lookupValueID)
    {
      return GetLookupValue(lookupValueID, false);
    }

    public static LookupValue GetLookupValue(long lookupValueID, bool forceReread)
    {
      // A one element lookup, where an empty result gives null.
      var lookupValues = GetLookupValues(new long[] { lookupValueID }, forceReread);
      if (lookupValues.Count == 0)
      {
        return null as LookupValue;
      }
      return lookupValues[0];
    }
    #endregion GetLookupValue

    #region GetLookupValues
    /// <summary>
    /// Extracts all LookupValues that exist in the Cache; All others 
    /// are retrieved from the database and put in the cache first
    /// then extracted. 
    /// For the order of objects returned please see the WCF calls - which
    /// are used to obtain the data.
    /// </summary>
    /// <param name="lookupValueIDs"></param>
    /// <returns></returns>
    public static List<LookupValue> GetLookupValues(long[] lookupValueIDs)
    {
      return GetLookupValues(lookupValueIDs, false);
    }

    public static List<LookupValue> GetLookupValues(long[] lookupValueIDs, bool forceReread)
    {
      // The LookupValue cast throws if another entity type is returned.
      var entities = Wrapper.AccountCache.GetEntities(lookupValueIDs, forceReread);
      return entities.ConvertAll(x => (LookupValue)x);
    }

    public static List<LookupValue> GetLookupValues(EntityIDDataSet lookupValueIDs)
    {
      return GetLookupValues(lookupValueIDs, false);
    }

    public static List<LookupValue> GetLookupValues(EntityIDDataSet lookupValueIDs, bool forceReread)
    {
      var entities = Wrapper.AccountCache.GetEntities(lookupValueIDs, forceReread);
      return entities.ConvertAll(x => (LookupValue)x);
    }
    #endregion
  }
}
