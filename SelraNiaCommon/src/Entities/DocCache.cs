using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Cache;
using SelraNia.Common.DataSets;
using System.Diagnostics;

namespace SelraNia.Common.Entities
{
  public class DocCache
  {
    #region members
    /// <summary>
    /// Cache Wrapper holds AccountCache for every account
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static CacheWrapper<DocCache> Wrapper = new CacheWrapper<DocCache>();

    #endregion members

    #region GetDoc

    /// <summary>
    /// Extracts an Doc from the Cache if it exists, otherwise
    /// it's added to the Cache.
    /// WARNING:
    /// When using SQLiteCache the Cache is for the current 
    /// Unit Of Work only, do not try to use it anywhere else.
    /// </summary>
    /// <param name="docID"></param>
    /// <returns></returns>
    public static Doc GetDoc(long docID)
    {
      // Account 0 is passed on to GetAccountCache as the default account.
      return GetDoc(0L, docID);
    }

    public static Doc GetDoc(long accountID, long docID)
    {
      return GetDoc(accountID, docID, false);
    }

    public static Doc GetDoc(long docID, bool forceReread)
    {
      return GetDoc(0L, docID, forceReread);
    }

    public static Doc GetDoc(long accountID, long docID, bool forceReread)
    {
      // Returns null when the cache gives back nothing for the ID.
      var docs = GetDocs(accountID, new long[] { docID }, forceReread);
      if (docs.Count == 0)
      {
        return null as Doc;
      }
      return docs[0];
    }
    #endregion GetDoc

    #region GetDocs

    /// <summary>
    /// Extracts all Docs that exist in the Cache; All others 
    /// are retrieved from the database and put in the cache first
    /// then extracted. 
    /// For the order of objects returned please see the WCF calls - which
    /// are used to obtain the data.
    /// </summary>
    /// <param name="docIDs"></param>
    /// <returns></returns>
    public static List<Doc> GetDocs(long[] docIDs)
    {
      return GetDocs(0, docIDs);
    }

    public static List<Doc> GetDocs(long accountID, long[] docIDs)
    {
      return GetDocs(accountID, docIDs, false);
    }

    public static List<Doc> GetDocs(long[] docIDs, bool forceReread)
    {
      return GetDocs(0L, docIDs, forceReread);
    }

    public static List<Doc> GetDocs(long accountID, long[] docIDs, bool forceReread)
    {
      // Picks the cache for the given account, so the same document ID can resolve differently per
      // account.
      IEntityCache cache = Wrapper.GetAccountCache(accountID);
      var entities = cache.GetEntities(docIDs, forceReread);
      return entities.ConvertAll(x => (Doc)x);
    }

    public static void RemoveDoc(long docID)
    {
      RemoveDoc(0, docID);
    }

    public static void RemoveDoc(long accountID, long docID)
    {
      IEntityCache cache = Wrapper.GetAccountCache(accountID);
      // Drops the document from this account's cache only; the next read fetches it again.
      cache.Remove(docID);
    }

    /// <summary>
    /// Extracts all Docs that exist in the Cache; All others 
    /// are retrieved from the database and put in the cache first
    /// then extracted. 
    /// For the order of objects returned please see the WCF calls - which
    /// are used to obtain the data.
    /// </summary>
    /// <param name="docIDs"></param>
    /// <returns></returns>
    public static List<Doc> GetDocs(EntityIDDataSet docIDs)
    {
      return GetDocs(0, docIDs);
    }

    public static List<Doc> GetDocs(long accountID, EntityIDDataSet docIDs)
    {
      return GetDocs(accountID, docIDs, false);
    }

    public static List<Doc> GetDocs(EntityIDDataSet docIDs, bool forceReread)
    {
      return GetDocs(0L, docIDs, forceReread);
    }

    public static List<Doc> GetDocs(long accountID, EntityIDDataSet docIDs, bool forceReread)
    {
      // Same account cache rule as the array overload.
      IEntityCache cache = Wrapper.GetAccountCache(accountID);
      var entities = cache.GetEntities(docIDs, forceReread);
      return entities.ConvertAll(x => (Doc)x);
    }
    #endregion
  }
}
