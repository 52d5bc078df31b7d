/*
 * Remote endpoint for polling. When the client is online, it forwards polling and download
 * requests to PollingManager and runs a silent server sync on a pool thread. Local update checks
 * go to PollingManager in any mode. It also fans out item and update notifications to subscribers
 * of its two events, calling each subscriber separately so one failing subscriber does not stop
 * the rest. A subscriber that fails with TargetInvocationException is removed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Updates;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Process.Managers.Polling;
using SelraNia.Common.Logging;
using SelraNia.Client.Process.Helpers.Executor;

namespace SelraNia.Client.Process.RemoteObjects
{
    public class UpdatesNotifier : BaseHandler, IUpdateNotifier
    {
        public UpdatesNotifier() : base()
        {
            
        }


        /// <summary>
        /// Runs the sync on a pool thread so the remote caller is not held up. The thread is named
        /// only when it has no name, because pool threads are reused and a thread's name can be set
        /// only once. Exceptions are logged here, since an unhandled one on a pool thread would end
        /// the process.
        /// </summary>
        void silentServerSync(List<PollingDetails> pollingDetailsList)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
                {
                    if (System.Threading.Thread.CurrentThread.Name == null)
                        System.Threading.Thread.CurrentThread.Name = "SilentSync_THREAD";
                    SelraNiaIpcProcess.SetCultureInfo();
                    try
                    {
                        EntityExecutorHelper.SilentServerSync(pollingDetailsList);
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("Error occured.", ex);
                    }
                });
        }

        #region IUpdateNotifier Members

        public void NotifyItemsUpdated(ChunkUpdate chunkUpdate)
        {
            if (ItemsUpdated != null)
            {
                EventHandler<Common.EventArgs<ChunkUpdate>> handler = null;
                // GetInvocationList returns a copy, so removing a handler inside the loop does not
                // disturb the iteration. handler is assigned before the call, so the catch removes
                // exactly the subscriber that failed. A RemotingException is only logged and the
                // subscriber is kept; any other exception escapes and skips the remaining
                // subscribers.
                foreach (Delegate d in ItemsUpdated.GetInvocationList())
                {
                    try
                    {
                        handler = (EventHandler<Common.EventArgs<ChunkUpdate>>)d;
                        handler(this, new Common.EventArgs<ChunkUpdate>(chunkUpdate));
                    }
                    catch (System.Reflection.TargetInvocationException)
                    {
                        ItemsUpdated -= handler;
                    }
                    catch (System.Runtime.Remoting.RemotingException e)
                    {
                        Log.ClientLog.Debug("Error occured on 'NotifyItemsUpdated'", e);
                    }
                    
                }
            }
        }

        public void NotifyUpdatesAvailable(DataSet availableUpdates)
        {
            if (UpdatesAvailable != null)
            {
                EventHandler<Common.EventArgs<DataSet>> handler = null;
                // Uses the same per-subscriber delivery and removal rules as NotifyItemsUpdated,
                // for the DataSet of available updates.
                foreach (Delegate d in UpdatesAvailable.GetInvocationList())
                {
                    try
                    {
                        handler = (EventHandler<Common.EventArgs<DataSet>>)d;
                        handler(this, new Common.EventArgs<DataSet>(availableUpdates));
                    }
                    catch (System.Reflection.TargetInvocationException)
                    {
                        UpdatesAvailable -= handler;
                    }
                    catch (System.Runtime.Remoting.RemotingException e)
                    {
                        Log.ClientLog.Debug("Error occured on 'NotifyUpdatesAvailable'", e);
                    }
                }
            }
        }

        public void DoPolling(long principalID, PollingTypeEnum pType)
        {
            try
            {
                // Polling is skipped when the client is not online; errors from PollingManager are
                // logged rather than returned to the caller.
                if(ConnectionHelper.ClientConnectionModeStatus == Common.ClientConnectionMode.Online)
                    PollingManager.Instance.TryPolling(new PollingArguments(principalID, pType));
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error occured while performin DoPolling for user " + principalID, ex);
            }
        }

        public void GetUpdates(UpdateDetails itemsToUpdate)
        {
            // Unlike DoPolling, this method catches nothing; exceptions, including the one a null
            // itemsToUpdate causes, reach the caller.
            if(ConnectionHelper.ClientConnectionModeStatus == Common.ClientConnectionMode.Online)
            {
                PollingManager.Instance.TryPolling(new PollingArguments(itemsToUpdate.PrincipalID, PollingTypeEnum.DownloadItems, itemsToUpdate));
            }
        }
    
        public event EventHandler<Common.EventArgs<ChunkUpdate>> ItemsUpdated;
        public event EventHandler<Common.EventArgs<DataSet>> UpdatesAvailable;

        /// <summary>
        /// No connection check is made: local update checks and their acknowledgement go to
        /// PollingManager in any connection mode.
        /// </summary>
        public ChunkUpdate  CheckForUpdates()
        {
            return PollingManager.Instance.CheckForLocalUpdates();
        }

        public void UpdatesExecuted(List<UserData<long>> updatedItems)
        {
            PollingManager.Instance.LocalUpdatesExecuted(updatedItems);
        }

        public void SilentServerSync(List<PollingDetails> pollingDetailsList)
        {
            // An offline request is dropped without notice; an online one returns as soon as the
            // work is queued.
            if (ConnectionHelper.ClientConnectionModeStatus == Common.ClientConnectionMode.Online)
            {
                silentServerSync(pollingDetailsList);
            }
        }

        #endregion
    }
}
