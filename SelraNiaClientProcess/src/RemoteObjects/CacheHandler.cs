/*
 * Remote cache facade. Each call is passed to CacheHelper<T> for the requested DataSet type, and
 * reads and removals of documents also queue matching inbox commands so the inbox follows the
 * cache.
 */
using System.Data;

using SelraNia.Client.Common.Interfaces.IpcProcess.Cache;

using SelraNia.Client.Common;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Process.Helpers;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Process.Helpers.Queue;
using SelraNia.Client.Common.Commands;

namespace SelraNia.Client.Process.RemoteObjects
{
    public class CacheHandler : BaseHandler, ICacheHandler
    {
        #region ICacheHandler Members

        public void CacheObject<T>(long userID, T data) 
            where T : DataSet, new()
        {
            CacheHelper<T>.CacheEntity(userID, data);
        }

        public T GetObject<T>(long userID, long entityID, bool forceRead) 
            where T : DataSet, new()
        {
            // Rights are checked for the given user on every read of a CDocDataSet. If the user
            // has none, the entry is dropped from the cache and an inbox delete is queued, but the
            // entity just loaded is still returned. A null result skips the whole block because
            // the is test fails.
            T entity = CacheHelper<T>.GetEntity(userID, entityID, forceRead);

            if (entity is CDocDataSet)
            {
                CDocDataSet cDataset = entity as CDocDataSet;
                if (!cDataset.HasAnyRights(userID))
                {
                    // remove from cache
                    CacheHelper<CDocDataSet>.UnCacheEntity(userID, entityID);
                    // remove from Inbox
                    InboxQueueHelper.EnqueueDeleteCommand(userID, entityID);
                }
                else if (forceRead && cDataset.PrimaryDoc.FolderID != (long)SelraNia.Common.Types.SystemFolders.Recycle)
                {
                    // check inbox read status
                    InboxQueueHelper.EnqueueUpdateCommand(userID, cDataset, forceRead);
                }
            }

            return entity;
        }

        public T[] GetObjects<T>(long userID, long[] entityIDs, bool forceRead) 
            where T : DataSet, new()
        {
            return CacheHelper<T>.GetEntities(userID, entityIDs, forceRead);
        }

        public void UnCacheObject<T>(long userID, long entityID) 
            where T : DataSet, new()
        {
            // Removal always queues an inbox delete as well, whatever T is.
            CacheHelper<T>.UnCacheEntity(userID, entityID);
            // remove from Inbox
            InboxQueueHelper.EnqueueDeleteCommand(userID, entityID);
        }

        #endregion
    }
}
