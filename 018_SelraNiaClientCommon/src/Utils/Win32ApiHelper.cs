using System;
using System.Runtime.InteropServices;

namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// User32 calls that bring the windows opened by the client process to the front.
    /// Where user32 is not there (Mono off Windows) a call does nothing and returns false.
    /// </summary>
    public static class Win32ApiHelper
    {
        /// <summary>
        /// Lets the process with the given id (-1: any process) set the foreground window.
        /// </summary>
        public static bool AllowSetForegroundWindow(int dwProcessId)
        {
            return Call(() => NativeMethods.AllowSetForegroundWindow(dwProcessId));
        }

        public static bool BringWindowToTop(IntPtr hWnd)
        {
            return Call(() => NativeMethods.BringWindowToTop(hWnd));
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            return Call(() => NativeMethods.SetForegroundWindow(hWnd));
        }

        private static bool Call(Func<bool> call)
        {
            try
            {
                return call();
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }

        private static class NativeMethods
        {
            [DllImport("user32.dll", SetLastError = true)]
            public static extern bool AllowSetForegroundWindow(int dwProcessId);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern bool BringWindowToTop(IntPtr hWnd);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern bool SetForegroundWindow(IntPtr hWnd);
        }
    }
}
