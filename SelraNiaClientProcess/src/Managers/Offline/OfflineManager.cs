using System;
using System.Diagnostics;
using System.Threading;
using SelraNia.Client.Process.Command;
using SelraNia.Client.Process.Managers.Queue;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Offline;
using SelraNia.Client.Process;


namespace SelraNia.Client.Process.Managers.Offline
{
    /// <summary>
    /// This class manages offline mode
    /// </summary>
    internal class OfflineManager : BaseOfflineManager
    {

        #region variables

        private static int offlineExecuting = 0;
        private static readonly OfflineManager instance;

        #endregion

        #region ctors

        /// <summary>
        /// private constructor
        /// </summary>
        private OfflineManager()
        {

        }

        /// <summary>
        /// static constructor
        /// </summary>
        static OfflineManager()
        {
            instance = new OfflineManager();

        }

        #endregion

        #region public properties

        /// <summary>
        /// Instance of offline manager
        /// </summary>
        public static OfflineManager Instance
        {
            [DebuggerNonUserCode]
            get { return instance; }

        }

        #endregion

        #region private methods

        /// <summary>
        /// Offline operations procedure
        /// </summary>
        private void OfflineOperations()
        {
            // The whole outbox is read at once. Entries added after this point wait for the next
            // run.
            var entities = QueueManager.PollingOutbox.Dequeue();
            if (entities == null || entities.Count == 0)
            {
                return;
            }

            Log.ClientLog.Debug("-----> Offline operations started");

            foreach (var entity in entities)
            {
                try
                {
                    // Each entry is erased only after TryRun returns. An entry that fails to
                    // deserialize or throws stays in the outbox and is tried again on the next
                    // run.
                    var command = BaseCommand<CDocDataSet>.FromByteArray(entity.Array);

                    command.TryRun(); //we don't care much about the result at this point
                    QueueManager.PollingOutbox.Erase(entity);
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Debug("Error occured on 'OfflineOperations'. userID=" + entity.UserID + ", entityID=" + entity.EntityID, ex);
                    continue;
                }
            }

            Log.ClientLog.Debug("-----> Offline operations completed");
        }

        /// <summary>
        /// Returns particular cdoc from the data, which holds the query entry
        /// </summary>
        /// <param name="qEntry"></param>
        /// <returns></returns>
        private CDocDataSet GetData(QueueEntry qEntry)
        {
            CDocDataSet cDocDS = null;
            // This looks up the outbox entry with the given user and entity key. The first
            // document in the stored command is returned, or null when there is no entry or no
            // data.
            qEntry = QueueManager.PollingOutbox.Dequeue(qEntry);
            if (qEntry != null)
            {
                CDocDataSet[] cDocDSs = BaseCommand<CDocDataSet>.FromByteArray(qEntry.Array).Data;

                if (cDocDSs != null && cDocDSs.Length > 0)
                {
                    cDocDS = cDocDSs[0];
                }
            }

            return cDocDS;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Gets the cdocdataset of the entity from the database queue
        /// </summary>
        /// <param name="accountID">account of the entity that needs to be retrieved</param>
        /// <param name="entityID">id of the entity that needs to be retrieved</param>
        /// <returns></returns>
        public CDocDataSet GetEntity(long accountID, long entityID)
        {
            QueueEntry qEntry = new QueueEntry();
            qEntry.UserID = accountID;
            qEntry.EntityID = entityID;
            return GetData(qEntry);
        }

        /// <summary>
        /// Discards the changes for a user belongs to an entity
        /// </summary>
        /// <param name="accountID">account whose changes needs to be discarded</param>
        /// <param name="entityID">id of the entity whose changes needs to be discarded</param>
        /// <returns></returns>
        public CDocDataSet DiscardChanges(long accountID, long entityID)
        {
            QueueEntry qEntry = new QueueEntry();
            qEntry.UserID = accountID;
            qEntry.EntityID = entityID;

            // The pending document is read before it is erased, so the caller gets back the
            // discarded changes.
            var d = GetData(qEntry);
            QueueManager.PollingOutbox.Erase(qEntry);

            return d;
        }

        /// <summary>
        /// Performs offline operations
        /// </summary>
        protected override void PerformOfflineOperations()
        {
            // Only one replay runs at a time. A second trigger returns at once and does not wait.
            if (Interlocked.Exchange(ref offlineExecuting, 1) != 0)
            {
                return;
            }
            
            try
            {
                if (Thread.CurrentThread.Name == null)
                {
                    Thread.CurrentThread.Name = "Offline_THREAD";
                }
                SelraNiaIpcProcess.SetCultureInfo();

                OfflineOperations();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error occured on 'PerformOfflineOperations'", ex);
            }
            finally
            {
                // The flag is reset in finally so that a failed replay does not block later
                // replays.
                Interlocked.Exchange(ref offlineExecuting, 0);
            }

        }

        #endregion
    }
}
