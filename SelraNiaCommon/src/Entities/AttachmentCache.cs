using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Cache;
using SelraNia.Common.DataSets;
using System.Diagnostics;

namespace SelraNia.Common.Entities
{
  /// <summary>
  /// A cache to store attachments. The cache can be queried at an object level, refreshing an individual 
  /// object or in bulk, where all object that exist are extracted from the cache and all that 
  /// do not exist are refreshed from the database.
  /// </summary>
  public class AttachmentCache
  {
    #region members

    /// <summary>
    /// Cache Wrapper holds AccountCache for every account
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static CacheWrapper<AttachmentCache> Wrapper = new CacheWrapper<AttachmentCache>();
    #endregion members

    #region GetAttachment

    /// <summary>
    /// Extracts an Attachment from the Cache if it exists, otherwise
    /// it's added to the Cache.
    /// WARNING:
    /// When using SQLiteCache the Cache is for the current 
    /// Unit Of Work only, do not try to use it anywhere else.
    /// </summary>
    /// <param name="attachmentID"></param>
    /// <returns></returns>
    public static Attachment GetAttachment(long attachmentID)
    {
      return GetAttachment(attachmentID, false);
    }

    public static Attachment GetAttachment(long attachmentID, bool forceRead)
    {
      // Wraps the ID in a one element array and returns null on an empty result.
      var attachments = GetAttachments(new long[] { attachmentID }, forceRead);
      if (attachments.Count == 0)
      {
        return null as Attachment;
      }
      return attachments[0];
    }
    #endregion GetAttachment

    #region GetAttachments

    /// <summary>
    /// Extracts all Attachments that exist in the Cache; All others 
    /// are retrieved from the database and put in the cache first
    /// then extracted. 
    /// For the order of objects returned please see the WCF calls - which
    /// are used to obtain the data.
    /// </summary>
    /// <param name="attachmentIDs"></param>
    /// <returns></returns>
    public static List<Attachment> GetAttachments(long[] attachmentIDs)
    {
      return GetAttachments(attachmentIDs, false);
    }

    public static List<Attachment> GetAttachments(long[] attachmentIDs, bool forceRead)
    {
      var entities = Wrapper.AccountCache.GetEntities(attachmentIDs, forceRead);
      var entityList = entities.ConvertAll(x => (Attachment)x);
      // A negative DocID on the first cached attachment makes the whole batch be read again with
      // forceRead; only the first entry is checked.
      if (!forceRead && entityList.Count > 0 && entityList[0] != null && entityList[0].DocID < 0)
      {
        // The second call passes true, so it cannot loop.
        entities = Wrapper.AccountCache.GetEntities(attachmentIDs, true);
        entityList = entities.ConvertAll(x => (Attachment)x);
      }
      return entityList;
    }

    /// <summary>
    /// Extracts all Attachments that exist in the Cache; All others 
    /// are retrieved from the database and put in the cache first
    /// then extracted. 
    /// For the order of objects returned please see the WCF calls - which
    /// are used to obtain the data.
    /// </summary>
    /// <param name="attachmentIDs"></param>
    /// <returns></returns>
    public static List<Attachment> GetAttachments(EntityIDDataSet attachmentIDs)
    {
      return GetAttachments(attachmentIDs, false);
    }

    public static List<Attachment> GetAttachments(EntityIDDataSet attachmentIDs, bool forceRead)
    {
      var entities = Wrapper.AccountCache.GetEntities(attachmentIDs, forceRead);
      var entityList = entities.ConvertAll(x => (Attachment)x);
      // Same negative DocID reread rule as the array overload.
      if (!forceRead && entityList.Count > 0 && entityList[0] != null && entityList[0].DocID < 0)
      {
        entities = Wrapper.AccountCache.GetEntities(attachmentIDs, true);
        entityList = entities.ConvertAll(x => (Attachment)x);
      }
      return entityList;
    }
    #endregion
  }
}
