using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Cache;
using SelraNia.Common.DataSets;
using System.Diagnostics;

namespace SelraNia.Common.Entities
{
  public class FieldCache
  {
    #region members

    /// <summary>
    /// Cache Wrapper holds AccountCache for every account
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static CacheWrapper<FieldCache> Wrapper = new CacheWrapper<FieldCache>();
    #endregion members

    #region GetField

    /// <summary>
    /// Extracts an Field from the Cache if it exists, otherwise
    /// it's added to the Cache.
    /// WARNING:
    /// When using SQLiteCache the Cache is for the current 
    /// Unit Of Work only, do not try to use it anywhere else.
    /// </summary>
    /// <param name="fieldID"></param>
    /// <returns></returns>
    public static Field GetField(long fieldID)
    {
      // Account 0 is passed on to GetAccountCache as the default account.
      return GetField(0, fieldID);
    }

    public static Field GetField(long accountID, long fieldID)
    {
      return GetField(accountID, fieldID, false);
    }

    public static Field GetField(long fieldID, bool forceReread)
    {
      return GetField(0, fieldID, forceReread);
    }

    public static Field GetField(long accountID, long fieldID, bool forceReread)
    {
      // Returns null when no field comes back for the ID.
      var fields = GetFields(accountID, new long[] { fieldID }, forceReread);
      if (fields.Count == 0)
      {
        return null as Field;
      }
      return fields[0];
    }
    #endregion GetField

    #region GetFields

    /// <summary>
    /// Extracts all Fields that exist in the Cache; All others 
    /// are retrieved from the database and put in the cache first
    /// then extracted. 
    /// For the order of objects returned please see the WCF calls - which
    /// are used to obtain the data.
    /// </summary>
    /// <param name="fieldIDs"></param>
    /// <returns></returns>
    public static List<Field> GetFields(long[] fieldIDs)
    {
      return GetFields(0, fieldIDs);
    }

    public static List<Field> GetFields(long accountID, long[] fieldIDs)
    {
      return GetFields(accountID, fieldIDs, false);
    }

    public static List<Field> GetFields(long[] fieldIDs, bool forceReread)
    {
      return GetFields(0, fieldIDs, forceReread);
    }

    public static List<Field> GetFields(long accountID, long[] fieldIDs, bool forceReread)
    {
      // Each account gets its own field cache.
      IEntityCache cache = Wrapper.GetAccountCache(accountID);
      var entities = cache.GetEntities(fieldIDs, forceReread);
      return entities.ConvertAll(x => (Field)x);
    }

    /// <summary>
    /// Extracts all Fields that exist in the Cache; All others 
    /// are retrieved from the database and put in the cache first
    /// then extracted. 
    /// For the order of objects returned please see the WCF calls - which
    /// are used to obtain the data.
    /// </summary>
    /// <param name="fieldIDs"></param>
    /// <returns></returns>
    public static List<Field> GetFields(EntityIDDataSet fieldIDs)
    {
      return GetFields(0, fieldIDs);
    }

    public static List<Field> GetFields(long accountID, EntityIDDataSet fieldIDs)
    {
      return GetFields(accountID, fieldIDs, false);
    }

    public static List<Field> GetFields(EntityIDDataSet fieldIDs, bool forceReread)
    {
      return GetFields(0, fieldIDs, forceReread);
    }

    public static List<Field> GetFields(long accountID, EntityIDDataSet fieldIDs, bool forceReread)
    {
      // Same account cache selection as the array overload, with the IDs taken from the data set.
      IEntityCache cache = Wrapper.GetAccountCache(accountID);
      var entities = cache.GetEntities(fieldIDs, forceReread);
      return entities.ConvertAll(x => (Field)x);
    }
    #endregion
  }
}
