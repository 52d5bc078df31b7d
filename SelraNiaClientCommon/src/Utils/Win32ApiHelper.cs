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

        /// <summary>Called by EnumWindows for each top-level window; false stops the enumeration.</summary>
        public delegate bool CallBackPtr(IntPtr hWnd, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>GetWindowLong indexes.</summary>
        public enum GWL
        {
            WNDPROC = -4,
            STYLE = -16,
            EXSTYLE = -20
        }

        /// <summary>The message that carries a COPYDATASTRUCT from another process.</summary>
        public const int WM_COPYDATA = 0x004A;

        /// <summary>The data of a WM_COPYDATA message; lpData is a Unicode string.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public string lpData;
        }

        /// <summary>Extended style of a dialog with a modal frame.</summary>
        public const uint EX_DLGMODALFRAME = 0x00000001;

        private const int WM_SETREDRAW = 0x000B;

        public static IntPtr FindWindow(string className, string windowName)
        {
            IntPtr found = IntPtr.Zero;
            Call(() => (found = NativeMethods.FindWindow(className, windowName)) != IntPtr.Zero);
            return found;
        }

        public static bool EnumWindows(CallBackPtr callback, IntPtr lParam)
        {
            return Call(() => NativeMethods.EnumWindows(callback, lParam));
        }

        public static bool GetWindowRect(IntPtr hWnd, out RECT rect)
        {
            RECT found = new RECT();
            bool result = Call(() => NativeMethods.GetWindowRect(hWnd, out found));
            rect = found;
            return result;
        }

        public static uint GetWindowLong(IntPtr hWnd, GWL index)
        {
            uint value = 0;
            Call(() => { value = NativeMethods.GetWindowLong(hWnd, (int)index); return true; });
            return value;
        }

        public static uint GetWindowThreadProcessId(IntPtr hWnd, out int processId)
        {
            uint thread = 0;
            int process = 0;
            Call(() => (thread = NativeMethods.GetWindowThreadProcessId(hWnd, out process)) != 0);
            processId = process;
            return thread;
        }

        /// <summary>Stops the window repainting until SendMessage_ResumeRedraw.</summary>
        public static void SendMessage_SuspendRedraw(IntPtr hWnd)
        {
            Call(() => { NativeMethods.SendMessage(hWnd, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero); return true; });
        }

        public static void SendMessage_ResumeRedraw(IntPtr hWnd)
        {
            Call(() => { NativeMethods.SendMessage(hWnd, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero); return true; });
        }

        public static bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags)
        {
            return Call(() => NativeMethods.RedrawWindow(hWnd, lprcUpdate, hrgnUpdate, flags));
        }

        /// <summary>A window procedure that a subclassed window's messages go to.</summary>
        public delegate int Win32WndProc(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>SetWindowLong index of the window procedure.</summary>
        public const int GWL_WNDPROC = -4;

        /// <summary>
        /// Sets the window procedure of the window; returns the previous one (IntPtr.Zero if none was set).
        /// </summary>
        public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, Win32WndProc newProc)
        {
            IntPtr previous = IntPtr.Zero;
            Call(() => (previous = NativeMethods.SetWindowLong(hWnd, nIndex, newProc)) != IntPtr.Zero);
            return previous;
        }

        /// <summary>Passes a message on to the previous window procedure (0 where there is none).</summary>
        public static int CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int Msg, int wParam, int lParam)
        {
            int result = 0;
            if (lpPrevWndFunc != IntPtr.Zero)
                Call(() => { result = NativeMethods.CallWindowProc(lpPrevWndFunc, hWnd, Msg, wParam, lParam); return true; });
            return result;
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

            [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern bool EnumWindows(CallBackPtr lpEnumFunc, IntPtr lParam);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

            [DllImport("user32.dll")]
            public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

            [DllImport("user32.dll")]
            public static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, Win32WndProc newProc);

            [DllImport("user32.dll")]
            public static extern int CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int Msg, int wParam, int lParam);
        }
    }
}
