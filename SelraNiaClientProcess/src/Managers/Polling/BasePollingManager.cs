/*
 * Converts a scheduler's object-array arguments into PollingArguments and queues the subclass's
 * ExecutePolling on the thread pool, so the caller returns without waiting for the poll.
 */
using System;
using System.Threading;
using SelraNia.Client.Common.IPC.Updates;
using SelraNia.Client.Process.Interfaces;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.Managers.Polling
{
    internal abstract class BasePollingManager : IPolling
    {
        protected abstract void ExecutePolling(PollingArguments arg);

        public void Polling(object[] args)
        {
            // args[0] must be a boxed long and args[1] a PollingTypeEnum, as in {-1L,
            // PollingTypeEnum.SilentSync}; ItemsToUpdate stays null.
            TryPolling(new PollingArguments((long)args[0], (PollingTypeEnum) args[1]));
        }

        public void TryPolling(PollingArguments arg)
        {
            Log.ClientLog.Debug($"----> TryPolling, type={arg.PollingType.ToString()}.");
            try
            {
                ThreadPool.QueueUserWorkItem(state => ExecutePolling(arg));
            }
            catch (Exception ex)
            {
                // Only failures while queueing reach this catch, because ExecutePolling runs later
                // on a pool thread.
                Log.ClientLog.Debug("Error occurred on TryPolling.", ex);
            }
        }
    }
}
