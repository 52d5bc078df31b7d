using System;
using System.Runtime.InteropServices;

namespace SelraNia.Client.Process.Helpers
{
    /// <summary>
    /// The notification area keeps the icons of processes that were killed until the mouse passes
    /// over them. Moving a virtual mouse across the area makes Windows drop those dead icons, so a
    /// new process does not show next to the icon of the old one.
    /// </summary>
    public sealed class NotificationArea
    {
        private const int WM_MOUSEMOVE = 0x0200;

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Moves the mouse over the visible notification area and over the overflow area.
        /// </summary>
        public static void RefreshTrayArea()
        {
            IntPtr trayWindow = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Shell_TrayWnd", null);
            IntPtr notifyWindow = FindWindowEx(trayWindow, IntPtr.Zero, "TrayNotifyWnd", null);
            IntPtr pager = FindWindowEx(notifyWindow, IntPtr.Zero, "SysPager", null);
            RefreshToolbar(FindWindowEx(pager, IntPtr.Zero, "ToolbarWindow32", null));

            IntPtr overflowWindow = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "NotifyIconOverflowWindow", null);
            RefreshToolbar(FindWindowEx(overflowWindow, IntPtr.Zero, "ToolbarWindow32", null));
        }

        private static void RefreshToolbar(IntPtr toolbar)
        {
            if (toolbar == IntPtr.Zero)
            {
                return;
            }

            RECT rect;
            GetClientRect(toolbar, out rect);
            // Every fifth pixel is enough: the smallest icon is 16 pixels wide.
            for (int x = 0; x < rect.Right; x += 5)
            {
                for (int y = 0; y < rect.Bottom; y += 5)
                {
                    SendMessage(toolbar, WM_MOUSEMOVE, IntPtr.Zero, (IntPtr)((y << 16) + x));
                }
            }
        }
    }
}
