using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// Gives memory back to the system: a full garbage collection, then the process's working set
    /// is trimmed.
    /// </summary>
    public static class MemoryHelper
    {
        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minimumSize, IntPtr maximumSize);

        /// <summary>
        /// Collects and trims the working set. The arguments (a scheduled task's) are not used.
        /// Where Windows' trim call is missing, only the collection is done and the failure logged.
        /// </summary>
        public static void FlushMemory(params object[] args)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            try
            {
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
            catch (Exception ex)
            {
                Log.ClientLog.Debug("Working set not trimmed", ex);
            }
        }
    }
}
