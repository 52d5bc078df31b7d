/*
 * Declares the Windows taskbar list COM interface with its progress, thumbnail-toolbar and tab
 * methods, plus the flags and structs those methods take. A caller creates the TaskbarList object,
 * calls HrInit, then passes a window handle to the progress, overlay and thumbnail calls; the flag
 * enums combine bitwise.
 */
using System;
using System.Runtime.InteropServices;




namespace SelraNia.Client.Common.Shell
{
    /// <summary>
    /// States for SetProgressState; NoProgress is 0, the value with no bit set.
    /// </summary>
    [Flags]
    public enum TbpFlag : uint
    {
        NoProgress = 0,
        Indeterminate = 0x1,
        Normal = 0x2,
        Error = 0x4,
        Paused = 0x8
    }

    [Flags]
    public enum ThumbButtonMask : uint
    {
        Bitmap = 0x1,
        Icon = 0x2,
        ToolTip = 0x4,
        Flags = 0x8
    }

    [Flags]
    public enum ThumbButtonFlags : uint
    {
        /// <summary>
        /// Enabled is 0, so HasFlag(Enabled) is true for every value; test for enabled by checking
        /// that Disabled is absent.
        /// </summary>
        Enabled = 0x0,
        Disabled = 0x1,
        DisMissonClick = 0x2,
        NoBackground = 0x4,
        Hidden = 0x8,
        NonInterActive = 0x10
    }

    
    /// <summary>
    /// Methods map in order onto native vtable slots, so inserting, removing or reordering one
    /// calls the wrong native function.
    /// </summary>
    [ComImport]
    [Guid("EA1AFB91-9E28-4B86-90E9-9E9F8A5EEFAF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITaskbarList
    {

        /// <summary>
        /// Must run once before any other method.
        /// </summary>
        void HrInit();

        void AddTab(IntPtr hWnd);

        void DeleteTab(IntPtr hWnd);

        void ActivateTab(IntPtr hWnd);

        void SetActiveAlt(IntPtr hWnd);

        /// <summary>
        /// PreserveSig returns the HRESULT as an int; the other methods here throw COMException on
        /// a failure HRESULT.
        /// </summary>
        [PreserveSig]
        int MarkFullscreenWindow(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool fFullscreen);

        /// <summary>
        /// Progress is Completed out of Total; 25 of 100 fills a quarter of the bar.
        /// </summary>
        void SetProgressValue(IntPtr hWnd, UInt64 Completed, UInt64 Total);

        void SetProgressState(IntPtr hWnd, TbpFlag Flags);

        void RegisterTab(IntPtr hWndTab, IntPtr hWndMDI);

        void UnregisterTab(IntPtr hWndTab);

        void SetTabOrder(IntPtr hWndTab, IntPtr hwndInsertBefore);

        void SetTabActive(IntPtr hWndTab, IntPtr hWndMDI, [MarshalAs(UnmanagedType.U4)] UInt32 dwReserved);

        /// <summary>
        /// The native side reads cButtons entries from the array, so the count must not exceed its
        /// length.
        /// </summary>
        void ThumbBarAddButtons(IntPtr hWnd, [MarshalAs(UnmanagedType.U4)] UInt32 cButtons, [MarshalAs(UnmanagedType.LPArray)]ThumbButton[] pButtons);

        void ThumbBarUpdateButtons(IntPtr hWnd, [MarshalAs(UnmanagedType.U4)] UInt32 cButtons, [MarshalAs(UnmanagedType.LPArray)] ThumbButton[] pButtons);

        void ThumbBarSetImageList(IntPtr hWnd, IntPtr himl);

        void SetOverlayIcon(IntPtr hWnd, IntPtr hIcon, [MarshalAs(UnmanagedType.LPWStr)] string pszDescription);

        void SetThumbnailTooltip(IntPtr hWnd, [MarshalAs(UnmanagedType.LPWStr)] string pszTip);

        void SetThumbnailClip(IntPtr hWnd, ref tagRECT prcClip);
    }

    /// <summary>
    /// Four sequential 32-bit ints, matching the native RECT layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct ThumbButton{
        /// <summary>
        /// Bits of dwMask say which of iBitmap, hIcon, szTip and dwFlags hold meaningful values.
        /// </summary>
        public ThumbButtonMask dwMask;
        public uint iID;
        public uint iBitmap;
        public IntPtr hIcon;
        
        /// <summary>
        /// Marshaled as an inline buffer of 260 UTF-16 characters including the terminating null; a
        /// longer string is cut to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szTip;
        public ThumbButtonFlags dwFlags;
    }

    /// <summary>
    /// The shell's taskbar list object (CLSID_TaskbarList); creating it gives the ITaskbarList.
    /// </summary>
    [ComImport]
    [Guid("56FDF344-FD6D-11d0-958A-006097C9A090")]
    [ClassInterface(ClassInterfaceType.None)]
    internal class TaskbarList
    {
    }
}
