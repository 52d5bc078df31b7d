/*
 * Feeds the polling inbox queue that the UI side reads. ExecutePolling dispatches by polling type.
 * Server polling fetches update data and folds it into a per-user inbox entry keyed -2. Item
 * download fetches client docs in chunks and enqueues one entry per document. Silent sync enqueues
 * an empty entity-id set. CheckForLocalUpdates later reads the inbox entries and sorts them into
 * data sets and deletes, and LocalUpdatesExecuted erases the entries the UI has handled. Only
 * server polling is guarded, through a static flag, against running twice at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Data;
using SelraNia.Client.Common;
using SelraNia.Client.Process.Command;
using SelraNia.Client.Process.Command.Context;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Client.Process.Managers.Queue;
using SelraNia.Client.Process.Helpers.Executor;
using SelraNia.Client.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Offline;
using SelraNia.Client.Common.IPC.Updates;


namespace SelraNia.Client.Process.Managers.Polling
{
    /// <summary>
    /// Polls the server for updates and queues them in the polling inbox
    /// </summary>
    internal class PollingManager : BasePollingManager
    {

        /// <summary>
        /// Largest number of item ids sent in one GetClientDocs request by DownloadItems; for
        /// example, 25 ids go out as 10, 10 and 5.
        /// </summary>
        const int CHUNK_LENGTH = 10;
        /// <summary>
        /// Set to 1 while ServerPolling runs and back to 0 in its finally block; because it is
        /// static, every thread that calls ServerPolling shares it.
        /// </summary>
        private static int pollingExecuting = 0;
        private static readonly PollingManager instance;


        #region events

        /// <summary>
        /// Event fires when updates of absent items are available on server
        /// </summary>
        public event EventHandler<EventArgs<DataSet>> UpdatesAvailable;


        /// <summary>
        ///  Event fires when updates are downloaded from server
        /// </summary>
        public event EventHandler<EventArgs<ChunkUpdate>> UpdatesDownloaded;

        #endregion

        #region ctors

        /// <summary>
        /// private constructor
        /// </summary>
        private PollingManager()
        {

        }

        /// <summary>
        /// static constructor
        /// </summary>
        static PollingManager()
        {
            // The type initializer runs once before first use, so Instance always returns this one
            // object.
            instance = new PollingManager();

        }

        #endregion

        #region public properties

        /// <summary>
        /// Instance of polling manager
        /// </summary>
        public static PollingManager Instance
        {
            [DebuggerNonUserCode]
            get { return instance; }

        }

        #endregion


        /// <summary>
        /// Looks up the inbox entry keyed by the user and entity id -2 and merges that entry's
        /// first polling data set into pollingData. The result is then serialized and enqueued
        /// under that same key.
        /// </summary>
        void mergePollingDataToInboxQueue(PollingDataSet pollingData, long userID)
        {
            QueueEntry qEntry = new QueueEntry();
            qEntry.UserID = userID;
            qEntry.EntityID = -2;
            var entry = QueueManager.PollingInbox.Dequeue(qEntry);
            try
            {
                if (entry != null)
                {
                    var data = ((PollingCommandContext)CommandContext.FromByteArray(entry.Array)).Data[0];
                    if (data != null)
                    {
                        // Constraint checks are turned off on both sets so Merge does not throw
                        // when rows from the two polls clash; AcceptChanges then marks the merged
                        // rows as unchanged.
                        pollingData.EnforceConstraints = false;
                        data.EnforceConstraints = false;
                        pollingData.Merge(data);
                        pollingData.AcceptChanges();
                    }
                }

                // Logging the merged XML has its own try with an empty catch, so a failure while
                // building the log text cannot reach the outer catch and put the stored entry
                // back.
                try
                {
                    var xml = pollingData.GetXml();
                    SelraNia.Common.Logging.Log.ClientLog.Debug(" PollingData set enqued: " + xml);
                }
                catch
                {

                }

            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.ClientLog.Debug("Error in Polling data merge ",ex);
                // The stored entry goes back as it was, beside the new data enqueued below.
                if (entry != null)
                {
                    QueueManager.PollingInbox.Enqueue(entry);
                }
            }
            // The new polling data is enqueued under the -2 key. If a merge with a stored entry
            // failed, the stored entry was put back above, so neither is lost.
            var datas = new PollingCommandContext(userID, pollingData).ToByteArray();
            qEntry.Array = datas;
            QueueManager.PollingInbox.Enqueue(qEntry);
        }

        /// <summary>
        /// Fetches pending updates for one account and passes them to mergePollingDataToInboxQueue
        /// only when the polling queue table has rows.
        /// </summary>
        void ServerPolling(PollingArguments arg)
        {            
            // If another thread already holds the flag, this call returns at once without polling;
            // Exchange sets the flag and reads its old value in one atomic step.
            if (Interlocked.Exchange(ref pollingExecuting, 1) != 0)
            {
                return;
            }

            try
            {
                long userAccountID = arg.UserID;
                // A UserID of 0 in the arguments stands for the process's own account.
                if (userAccountID == 0)
                {
                    userAccountID = SelraNiaIpcProcess.UserAccountID;
                }

                var pollingData = PollingAPI.Instance.GetUpdates(userAccountID);
                Log.ClientLog.Debug("--->ServerPolling");
                // A null result, a missing table or an empty table leaves the inbox untouched.
                if (pollingData != null && pollingData.ABPollingQueue != null && pollingData.ABPollingQueue.Rows.Count > 0)
                {
                    mergePollingDataToInboxQueue(pollingData, userAccountID);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Debug("Error occured on ServerPolling.", ex);
            }
            finally
            {
                // Clearing the flag in finally means a GetUpdates or merge that throws does not
                // block every later poll.
                Interlocked.Exchange(ref pollingExecuting, 0);
            }          
        }

        /// <summary>
        /// Splits arg.ItemsToUpdate into slices of at most CHUNK_LENGTH ids and downloads the
        /// slices one after another on this thread.
        /// </summary>
        void DownloadItems(PollingArguments arg)
        {
            var count = arg.ItemsToUpdate.Count;
            if (count <= CHUNK_LENGTH)
            {
                DownloadChunk(arg.UserID, arg.ItemsToUpdate.ToArray());
            }
            else
            {
                int offset = 0;
                // Example: 25 ids give Ceiling(2.5) = 3 passes, with offsets 0, 10 and 20 and
                // lengths 10, 10 and 5; the last length is count - offset.
                int iterations = (int)Math.Ceiling(count / (double)CHUNK_LENGTH);
                for (int i = 0; i < iterations; i++)
                {
                    int length = count - offset;
                    if (length > CHUNK_LENGTH)
                    {
                        length = CHUNK_LENGTH;
                    }

                    long[] itemsToUpdateArray = arg.ItemsToUpdate.ToArray(offset, length);
                    offset += CHUNK_LENGTH;
                    DownloadChunk(arg.UserID, itemsToUpdateArray);
                }
            }
        }


        /// <summary>
        /// Downloads the client docs for the given ids and enqueues each doc as its own inbox
        /// entry, keyed by user and primary doc id.
        /// </summary>
        private void DownloadChunk(long userID, long[] itemsToUpdateArray)
        {
            try
            {
                var newClientDocs = EntityExecutorHelper.GetClientDocs(userID, itemsToUpdateArray);
                if (newClientDocs != null && newClientDocs.Length > 0)
                {
                    foreach (var cdoc in newClientDocs)
                    {
                        var datas = new CDocCommandContext(userID, cdoc).ToByteArray();
                        QueueEntry qEntry = new QueueEntry();
                        qEntry.UserID = userID;
                        // With this key, LocalUpdatesExecuted can erase the entry using the same
                        // user and id.
                        qEntry.EntityID = cdoc.PrimaryDoc.DocID;
                        qEntry.Array = datas;
                        QueueManager.PollingInbox.Enqueue(qEntry);
                    }
                }
            }
            catch (Exception ex)
            {
                // When the batch request fails, each id is retried alone, so one bad item does not
                // hold back the rest of the chunk.
                Log.ClientLog.Debug("Failed in DownloadChunk. Downloading one by one", ex);
                foreach (long itemId in itemsToUpdateArray)
                {
                    try
                    {
                        var newClientDocs = EntityExecutorHelper.GetClientDocs(userID, new long[] { itemId });
                        if (newClientDocs != null && newClientDocs.Length > 0)
                        {
                            foreach (var cdoc in newClientDocs)
                            {
                                var datas = new CDocCommandContext(userID, cdoc).ToByteArray();
                                QueueEntry qEntry = new QueueEntry();
                                qEntry.UserID = userID;
                                qEntry.EntityID = cdoc.PrimaryDoc.DocID;
                                qEntry.Array = datas;
                                QueueManager.PollingInbox.Enqueue(qEntry);
                            }
                        }
                    }
                    catch (Exception ex1)
                    {
                        SelraNia.Common.Logging.Log.ClientLog.Debug("Failed in DownloadChunk (item by item). item id " + itemId + " will be merged into polling queue", ex1);
                        //merge into pollingdata as Item's version is unavailable on the server
                        PollingDataSet pollingData = new PollingDataSet();
                        // An id that fails even alone becomes a row in a fresh polling data set.
                        // That set is merged into the -2 inbox entry, so the id reaches the UI
                        // through the polling path instead of as a doc.
                        pollingData.ABPollingQueue.AddABPollingQueueRow(SelraNiaIpcProcess.UserAccountID, userID, itemId, 1, 1, int.MaxValue);
                        if (pollingData != null && pollingData.ABPollingQueue != null && pollingData.ABPollingQueue.Rows.Count > 0)
                        {
                            mergePollingDataToInboxQueue(pollingData, userID);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Makes no server call. It enqueues a silent-sync context holding an empty
        /// EntityIDDataSet, keyed by the user and the negated numeric value of the polling type,
        /// for CheckForLocalUpdates to pass on.
        /// </summary>
        void ServerSilentSync(PollingArguments arg)
        {
            Log.ClientLog.Debug("--->SilentSync");
            QueueEntry qEntry = new QueueEntry();
            qEntry.UserID = arg.UserID;
            qEntry.EntityID = -(int)arg.PollingType;
            EntityIDDataSet eids = new EntityIDDataSet();
            var  data = new SilentSyncCommandContext(arg.UserID, eids).ToByteArray();
            qEntry.Array = data;
            QueueManager.PollingInbox.Enqueue(qEntry);
        }


        /// <summary>
        /// Inherited from the Base Polling Manager (Abstract)
        /// </summary>
        /// <param name="arg">Polling Arguments</param>
        protected override void ExecutePolling(PollingArguments arg)
        {
            // Exceptions from the chosen handler are caught here and logged with the polling type.
            try
            {
                // The thread is named per polling type so that log lines can be told apart. A
                // pooled thread that already has a name keeps it, as a name can be set only once.
                if (Thread.CurrentThread.Name == null)
                {
                    Thread.CurrentThread.Name = arg.PollingType.ToString() + "_THREAD";
                }
                SelraNiaIpcProcess.SetCultureInfo();

                switch (arg.PollingType)
                {
                    case PollingTypeEnum.SilentSync:
                        ServerSilentSync(arg);
                        break;
                    case PollingTypeEnum.Polling:
                        ServerPolling(arg);
                        break;
                    case PollingTypeEnum.DownloadItems:
                        DownloadItems(arg);
                        break;
                    // Any other polling type is ignored without logging.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(string.Format("Error occured on 'ExecutePolling', polling type = '{0}'", arg.PollingType.ToString()), ex);
            }
        }

        #region public methods

        /// <summary>
        /// Checks for local updates of the current user account (modified/new entities) in the polling inbox.
        /// </summary>
        public ChunkUpdate CheckForLocalUpdates()
        {
            // Returns null when the inbox has no entries or when anything throws, including a
            // failure to deserialize a single entry; callers get null in both cases.
            ChunkUpdate chUpdate = null;
            try
            {
                var entities = QueueManager.PollingInbox.Dequeue();
                if (entities == null || entities.Count == 0)
                {
                    return null;
                }

                List<UserData<DataSet>> entityList = new List<UserData<DataSet>>(entities.Count);
                List<UserData<long>> deletes = new List<UserData<long>>(entities.Count);
                // Each entry is turned back into its command context and sorted by type. Doc,
                // polling and silent-sync contexts become data sets; a delete context yields only
                // the user and entity id; any other type is dropped.
                foreach (var entity in entities)
                {
                    var data = CommandContext.FromByteArray(entity.Array);
                    if (data is CDocCommandContext)
                    {
                        var cDocContext = (data as CDocCommandContext);
                        // Only doc entries carry ForceRefresh; the polling and silent-sync data
                        // sets use the two-argument UserData constructor.
                        UserData<DataSet> userData = new UserData<DataSet>(entity.UserID, (DataSet)cDocContext.CDoc, cDocContext.ForceRefresh);
                        entityList.Add(userData);
                    }
                    else if (data is PollingCommandContext)
                    {
                        var pollCtx = (data as PollingCommandContext);
                        UserData<DataSet> userData = new UserData<DataSet>(entity.UserID, (DataSet)pollCtx.PollingDS);
                        entityList.Add(userData);
                    }
                    else if (data is SilentSyncCommandContext)
                    {
                        var silentCtx = (data as SilentSyncCommandContext);
                        UserData<DataSet> userData = new UserData<DataSet>(entity.UserID, (DataSet)silentCtx.EntityDS);
                        entityList.Add(userData);
                    }
                    else if (data is DeleteCommandContext)
                    {
                        UserData<long> userData = new UserData<long>(entity.UserID, entity.EntityID);
                        deletes.Add(userData);
                    }
                }

                // Nothing here erases inbox entries; they stay until LocalUpdatesExecuted is
                // called with their keys.
                chUpdate = new ChunkUpdate(entityList, deletes);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error occured on 'CheckForLocalUpdates'", ex);
            }

            return chUpdate;
        }

        /// <summary>
        /// Updates the PollingQueue with the items that was delivered to UI
        /// </summary>
        /// <param name="updatedItems"></param>
        public void LocalUpdatesExecuted(List<UserData<long>> updatedItems)
        {
            // Erasing stops at the first exception; later items stay in the inbox and the error is
            // only logged.
            try
            {
                foreach (var userData in updatedItems)
                {
                    QueueEntry qEntry = new QueueEntry();
                    qEntry.UserID = userData.UserID;
                    // Data holds the entity id, so the key matches the one the entry was enqueued
                    // under, such as a doc id or -2.
                    qEntry.EntityID = userData.Data;
                    QueueManager.PollingInbox.Erase(qEntry);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error occured on 'LocalUpdatesExecuted'", ex);
            }
        }

        #endregion
    }
}
