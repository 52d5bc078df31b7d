/*
 * Declares the Windows hook type ids, set explicitly from 0 to 14, and the callback signature a
 * hook procedure uses.
 */
using System;

namespace SelraNia.Client.Common.Utils
{
    #region Delegates and Enums

    #region Enums

    public enum HookType : int
    {
        WH_JOURNALRECORD = 0,
        WH_JOURNALPLAYBACK = 1,
        WH_KEYBOARD = 2,
        WH_GETMESSAGE = 3,
        WH_CALLWNDPROC = 4,
        WH_CBT = 5,
        WH_SYSMSGFILTER = 6,
        WH_MOUSE = 7,
        WH_HARDWARE = 8,
        WH_DEBUG = 9,
        WH_SHELL = 10,
        WH_FOREGROUNDIDLE = 11,
        WH_CALLWNDPROCRET = 12,
        WH_KEYBOARD_LL = 13,
        WH_MOUSE_LL = 14
    }



    #endregion Enums

    #region Delegates

    /// <summary>
    /// A delegate handed to native code must stay referenced while the hook is installed, or
    /// garbage collection can free it.
    /// </summary>
    public delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);
    #endregion Delegates

    #endregion Delegates and Enums
}
