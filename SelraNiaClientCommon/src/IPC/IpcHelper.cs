/*
 * Blocks the caller until the IPC process signals that it has finished loading. It does this by
 * waiting on the shared ABMutex.IPC_InvokerLoad mutex through SynchronizationHelper, and turns a
 * timed-out wait into an exception.
 */
using System;
using System.Diagnostics;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.IPC {
    public static class IPCHelper {
        /// <summary>
        /// The wait limit is in milliseconds, so 30000 means 30 seconds.
        /// </summary>
        private const int INVOKER_LOAD_WAIT_TIMEOUT = 30000;

        /// <summary>
        /// Waiting for the Remoting process to load using a system-wide mutex.
        /// </summary>
        public static void WaitForIPCLoad() {
            Log.ClientLog.Debug("Waiting for IPC process startup using system mutex...");
            MutexWaitResult result = SynchronizationHelper.WaitOnABMutex(ABMutex.IPC_InvokerLoad, INVOKER_LOAD_WAIT_TIMEOUT);
            Log.ClientLog.Debug(string.Format("Finished waiting for IPC startup ({0:0.000} seconds)", result.WaitTime.TotalSeconds));
            // The wait time is logged before this check, so a timeout still records how long the
            // caller waited.
            if(result.TimedOut) {
                throw new ApplicationException("Timed out waiting for IPC startup.");
            }
        }
    }
}
