using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SelraNia.Client.Common.Utils
{
    /// <summary>
    /// Setting cancel to true lets a handler stop the key from going on to further processing.
    /// </summary>
    public delegate void KeyboardHookEventHandler(object sender, SelraNia.Client.Common.Utils.KeyboardHookEventArgs e, ref bool cancel);

    /// <summary>
    /// A filtered key stroke caught by the keyboard hook.
    /// </summary>
    public class KeyboardHookEventArgs : EventArgs
    {
        public KeyboardHookEventArgs(KeyStroke keyStroke)
        {
            KeyStroke = keyStroke;
        }

        public KeyStroke KeyStroke { get; private set; }
    }

    /// <summary>
    /// A caught key stroke whose handlers may set Cancel to keep the key from the host.
    /// </summary>
    public class KeyboardHookCancelledEventArgs : CancelEventArgs
    {
        public KeyboardHookCancelledEventArgs(KeyStroke keyStroke)
        {
            KeyStroke = keyStroke;
        }

        public KeyStroke KeyStroke { get; private set; }
    }

    /// <summary>
    /// Keyboard hook on the installing thread (WH_KEYBOARD). KeyPressed is raised only for key
    /// downs that match a filter added by AddFilter.
    /// </summary>
    public class KeyboardHook
    {
        private readonly List<KeyStroke> m_filters = new List<KeyStroke>();

        // Kept in a field so the delegate is not collected while Windows still calls it.
        private readonly HookProc m_hookProc;

        private IntPtr m_hHook = IntPtr.Zero;

        public event KeyboardHookEventHandler KeyPressed;

        public KeyboardHook()
        {
            m_hookProc = new HookProc(CoreHookProc);
        }

        public void AddFilter(Keys keyCode, bool ctrl, bool alt, bool shift)
        {
            m_filters.Add(new KeyStroke(keyCode, ctrl, alt, shift));
        }

        public void Install()
        {
            if (m_hHook == IntPtr.Zero)
            {
                m_hHook = SetWindowsHookEx(HookType.WH_KEYBOARD, m_hookProc, IntPtr.Zero, GetCurrentThreadId());
            }
        }

        public void Uninstall()
        {
            if (m_hHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(m_hHook);
                m_hHook = IntPtr.Zero;
            }
        }

        private int CoreHookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            // Bit 31 of lParam is set for a key release; only presses are reported.
            if (code >= 0 && KeyPressed != null && ((uint)lParam.ToInt64() & 0x80000000) == 0)
            {
                KeyStroke stroke = new KeyStroke((Keys)wParam.ToInt32(), IsKeyDown(Keys.ControlKey), IsKeyDown(Keys.Menu), IsKeyDown(Keys.ShiftKey));
                if (m_filters.Contains(stroke))
                {
                    bool cancel = false;
                    KeyPressed(this, new KeyboardHookEventArgs(stroke), ref cancel);
                    if (cancel)
                    {
                        return 1;
                    }
                }
            }
            return CallNextHookEx(m_hHook, code, wParam, lParam);
        }

        private static bool IsKeyDown(Keys key)
        {
            return (GetKeyState((int)key) & 0x8000) != 0;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(HookType code, HookProc func, IntPtr hInstance, int threadID);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhook);

        [DllImport("user32.dll")]
        private static extern int CallNextHookEx(IntPtr hhook, int code, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();
    }
}
