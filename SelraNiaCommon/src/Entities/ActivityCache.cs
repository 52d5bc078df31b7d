using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Cache;
using SelraNia.Common.DataSets;
using System.Diagnostics;

namespace SelraNia.Common.Entities
{
  /// <summary>
  /// Static typed front over the per account entity cache for activities.
  /// </summary>
  public class ActivityCache
  {
    #region members

    /// <summary>
    /// Cache Wrapper holds AccountCache for every account
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static CacheWrapper<ActivityCache> Wrapper = new CacheWrapper<ActivityCache>();
    #endregion members

    #region GetActivity
    /// <summary>
    /// Extracts an Activity from the Cache if it exists, otherwise
    /// it's added to the Cache.
    /// WARNING:
    /// When using SQLiteCache the Cache is for the current 
    /// Unit Of Work only, do not try to use it anywhere else.
    /// </summary>
    /// <param name="activityID"></param>
    /// <returns></returns>
    public static Activity GetActivity(long activityID)
    {
      return GetActivity(activityID, false);
    }

    public static Activity GetActivity(long activityID, bool forceReread)
    {
      // Single ID lookup goes through the bulk path; an empty result gives null.
      var activities = GetActivities(new long[] { activityID }, forceReread);
      if (activities.Count == 0)
      {
        return null as Activity;
      }
      return activities[0];
    }
    #endregion GetActivity

    #region GetActivities
    /// <summary>
    /// Extracts all Activities that exist in the Cache; All others 
    /// are retrieved from the database and put in the cache first
    /// then extracted. 
    /// For the order of objects returned please see the WCF calls - which
    /// are used to obtain the data.
    /// </summary>
    /// <param name="activityIDs"></param>
    /// <returns></returns>
    public static List<Activity> GetActivities(long[] activityIDs)
    {
      return GetActivities(activityIDs, false);
    }

    public static List<Activity> GetActivities(long[] activityIDs, bool forceReread)
    {
      // Always uses Wrapper.AccountCache, with no account ID parameter, unlike DocCache.
      var entities = Wrapper.AccountCache.GetEntities(activityIDs, forceReread);
      // The cast throws if the cache holds an entity of another type.
      return entities.ConvertAll(x => (Activity)x);
    }

    public static List<Activity> GetActivities(EntityIDDataSet activityIDs)
    {
      return GetActivities(activityIDs, false);
    }

    public static List<Activity> GetActivities(EntityIDDataSet activityIDs, bool forceReread)
    {
      // Same as the array overload, but it takes its IDs from the data set.
      var entities = Wrapper.AccountCache.GetEntities(activityIDs, forceReread);
      return entities.ConvertAll(x => (Activity)x);
    }
    #endregion
  }
}
