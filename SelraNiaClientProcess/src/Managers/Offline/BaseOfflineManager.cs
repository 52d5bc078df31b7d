/*
 * Runs offline work off the caller's thread: both TryOffline overloads queue one thread-pool item
 * that calls the subclass's PerformOfflineOperations, then return at once.
 */
using System;
using System.Threading;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.Managers.Offline
{
    internal abstract class BaseOfflineManager
    {
        protected abstract void PerformOfflineOperations();

        #region public methods

        /// <summary>
        /// Makes Try Offline
        /// </summary>
        public void TryOffline(object[] args)
        {
            TryOffline();
        }

        /// <summary>
        /// Makes Try Offline
        /// </summary>
        public void TryOffline()
        {
            
            try
            {
                ThreadPool.QueueUserWorkItem(state =>
                    {

                        PerformOfflineOperations();

                    }, null);
            }
            catch (Exception ex)
            {
                // Only a failure to queue the work item is caught here; exceptions inside
                // PerformOfflineOperations are raised later on the pool thread, outside this try.
                Log.ClientLog.Debug("Error occurred on TryOffline.", ex);
            }
        }

        #endregion
    }
}
