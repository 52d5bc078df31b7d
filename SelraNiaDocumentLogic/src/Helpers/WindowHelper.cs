/*
 * Supplies IWin32Window owners for dialogs: either the Word main window held by AddinLogic, or the
 * current process's main window wrapped from its native handle.
 */
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Client.Common.IPC;
using static SelraNia.Document.Logic.Globals;

namespace SelraNia.Document.Logic.Helpers
{
    internal static class WindowHelper
    {
        /// <summary>
        /// Gets the word window.
        /// </summary>
        /// <returns></returns>
        public static IWin32Window GetWordWindow()
        {
            return AddinLogic.MainWordWindow;
        }

        /// <summary>
        /// Gets the user application window handle.
        /// </summary>
        public static IWin32Window GetCurrentMainWindow()
        {
            System.IntPtr handle = Process.GetCurrentProcess().MainWindowHandle;
            // The handle is zero when the process has no main window, so callers get null and must
            // handle that case.
            if (handle == System.IntPtr.Zero)
                return null;
            return new WindowHandleWrapper(handle);
        }
    }
}
