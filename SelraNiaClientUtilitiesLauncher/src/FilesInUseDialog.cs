using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Common.Helpers;

namespace SelraNia.Client.Utilities.Launcher
{
    using Process = System.Diagnostics.Process;

    /// <summary>
    /// Asks the user to close the named programs before going on, as long as any of them runs in
    /// this session: Retry looks again, Ignore closes them by force, Abort gives up.
    /// </summary>
    public static class FilesInUseDialog
    {
        private const string Message = "{0} is running and needs to be closed before continuing.\n'Abort' to close this window.\n'Retry' to try again after you close {0} manually.\n'Ignore' to force closure and continue.";
        private const string Caption = "{0} is running";

        /// <summary>
        /// True once none of the programs runs any more, false when the user aborted.
        /// </summary>
        public static bool Display(IWin32Window owner, string title, string[] processNames)
        {
            while (true)
            {
                List<Process> running = new List<Process>();
                foreach (string processName in processNames)
                {
                    running.AddRange(ProcessHelper.GetProcessInstancesInCurrentSession(processName));
                }
                if (running.Count == 0)
                {
                    return true;
                }

                DialogResult result = MessageBox.Show(owner, string.Format(Message, title), string.Format(Caption, title),
                                                      MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                if (result == DialogResult.Abort)
                {
                    return false;
                }
                if (result == DialogResult.Ignore)
                {
                    foreach (Process process in running)
                    {
                        try
                        {
                            process.Kill();
                            process.WaitForExit(1000);
                        }
                        catch (System.InvalidOperationException)
                        {
                            // The process already exited.
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                            // The process could not be accessed or is already exiting.
                        }
                    }
                }
            }
        }
    }
}
