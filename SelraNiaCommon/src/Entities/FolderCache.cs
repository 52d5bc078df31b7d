using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Cache;
using SelraNia.Common.DataSets;
using System.Diagnostics;

namespace SelraNia.Common.Entities
{
  /// <summary>
  /// Folder cache with no account parameter; it always reads Wrapper.AccountCache.
  /// </summary>
  public class FolderCache
  {
    #region members
    /// <summary>
    /// Cache Wrapper holds AccountCache for every account
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static CacheWrapper<FolderCache> Wrapper = new CacheWrapper<FolderCache>();
    #endregion members

    #region GetFolder
    /// <summary>
    /// Extracts an Folder from the Cache if it exists, otherwise
    /// it's added to the Cache.
    /// WARNING:
    /// When using SQLiteCache the Cache is for the current 
    /// Unit Of Work only, do not try to use it anywhere else.
    /// </summary>
    /// <param name="folderID"></param>
    /// <returns></returns>
    public static Folder GetFolder(long folderID)
    {
      return GetFolder(folderID, false);
    }

    public static Folder GetFolder(long folderID, bool forceReread)
    {
      // A one element lookup, where an empty result gives null.
      var folders = GetFolders(new long[] { folderID }, forceReread);
      if (folders.Count == 0)
      {
        return null as Folder;
      }
      return folders[0];
    }
    #endregion GetFolder

    #region GetFolders
    /// <summary>
    /// Extracts all Folders that exist in the Cache; All others 
    /// are retrieved from the database and put in the cache first
    /// then extracted. 
    /// For the order of objects returned please see the WCF calls - which
    /// are used to obtain the data.
    /// </summary>
    /// <param name="folderIDs"></param>
    /// <returns></returns>
    public static List<Folder> GetFolders(long[] folderIDs)
    {
      return GetFolders(folderIDs, false);
    }

    public static List<Folder> GetFolders(long[] folderIDs, bool forceReread)
    {
      // The Folder cast throws if another entity type is returned.
      var entities = Wrapper.AccountCache.GetEntities(folderIDs, forceReread);
      return entities.ConvertAll(x => (Folder)x);
    }

    public static List<Folder> GetFolders(EntityIDDataSet folderIDs)
    {
      return GetFolders(folderIDs, false);
    }

    public static List<Folder> GetFolders(EntityIDDataSet folderIDs, bool forceReread)
    {
      var entities = Wrapper.AccountCache.GetEntities(folderIDs, forceReread);
      return entities.ConvertAll(x => (Folder)x);
    }
    #endregion
  }
}
