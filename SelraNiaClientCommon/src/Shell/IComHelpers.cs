using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace SelraNia.Client.Common.Shell {
    /// <summary>
    /// Factory for getting an instance of the Taskbarlist
    /// </summary>
    /// <remarks>
    /// Threading note: Taskbarlist requires calls to be made from UI Thread like any other WinForms control
    /// </remarks>
    public sealed class CoTaskbarList {
        /// <summary>
        /// Created lazily on first access. Creation is not synchronized, which fits the
        /// UI-thread-only rule above.
        /// </summary>
        private static ITaskbarList _instance;

        public static ITaskbarList Instance {
            [DebuggerNonUserCode]
            get {
                if(_instance == null) {
                    InitTaskbarList();
                }
                return _instance;
            }
        }

        #region Private
        private static void InitTaskbarList() {
            //Init the taskbarlist is currently not possible on XP
            TaskbarList taskbarlist = null;
            // Version 6.1 and higher is Windows 7 or later. On older systems the null
            // implementation is used instead.
            if((Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >= 1) || Environment.OSVersion.Version.Major > 6) { //Windows 7 or higher
                taskbarlist = new TaskbarList();
            }

            //Get taskbar iface and initialize
            _instance = taskbarlist as ITaskbarList;
            if(_instance == null) { //Taskbar iface did not succeed - create a empty implementation
                _instance = new NullTaskbarList();
            } else {
                // HrInit must be called once before any other ITaskbarList method.
                _instance.HrInit();
            }
        }
        #endregion Private

    }

    /// <summary>
    /// null implementation of the taskbarlist in case Windows doesnt support the interface or the interface could not be instantiated
    /// </summary>
    internal sealed class NullTaskbarList : ITaskbarList {
        #region ITaskbarList Members

        public void ActivateTab(IntPtr hWnd) {
            //NOP
        }

        public void AddTab(IntPtr hWnd) {
            //NOP
        }

        public void DeleteTab(IntPtr hWnd) {
            //NOP
        }

        public void HrInit() {
            //NOP
        }

        public void SetActiveAlt(IntPtr hWnd) {
            //NOP
        }

        /// <summary>
        /// Returns 0 (S_OK) so callers checking the HRESULT see success.
        /// </summary>
        public int MarkFullscreenWindow(IntPtr hWnd, bool fFullscreen) {
            return 0; //NOP
        }

        public void RegisterTab(IntPtr hWndTab, IntPtr hWndMDI) {
            //NOP 
        }

        public void SetOverlayIcon(IntPtr hWnd, IntPtr hIcon, [MarshalAs(UnmanagedType.LPWStr)] string pszDescription) {
            //NOP
        }

        public void SetProgressState(IntPtr hWnd, TbpFlag Flags) {
            //NOP
        }

        public void SetProgressValue(IntPtr hWnd, UInt64 Completed, UInt64 Total) {
            //NOP
        }

        public void SetTabActive(IntPtr hWndTab, IntPtr hWndMDI, uint dwReserved) {
            //NOP
        }

        public void SetTabOrder(IntPtr hWndTab, IntPtr hwndInsertBefore) {
            //NOP
        }

        public void SetThumbnailClip(IntPtr hWnd, ref tagRECT prcClip) {
            //NOP
        }

        public void SetThumbnailTooltip(IntPtr hWnd, [MarshalAs(UnmanagedType.LPWStr)] string pszTip) {
            //NOP
        }

        public void ThumbBarAddButtons(IntPtr hWnd, uint cButtons, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Struct, SizeConst = 7)] ThumbButton[] pButtons) {
            //NOP
        }

        public void ThumbBarSetImageList(IntPtr hWnd, IntPtr himl) {
            //NOP
        }

        public void ThumbBarUpdateButtons(IntPtr hWnd, uint cButtons, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Struct, SizeConst = 7)] ThumbButton[] pButtons) {
            //NOP
        }

        public void UnregisterTab(IntPtr hWndTab) {
            //NOP
        }


        #endregion
    }
}
