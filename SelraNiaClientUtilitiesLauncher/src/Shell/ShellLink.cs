using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace SelraNia.Client.Utilities.Launcher.Shell
{
    /// <summary>
    /// A Windows shortcut (.lnk), written through the shell's ShellLink COM object; creating one
    /// fails where that object is missing.
    /// </summary>
    public class ShellLink : IDisposable
    {
        #region LinkDisplayMode

        /// <summary>
        /// The window state the shortcut starts its target in (the SW_* show commands).
        /// </summary>
        public enum LinkDisplayMode
        {
            Normal = 1
        }

        #endregion

        #region COM

        [ComImport, Guid("00021401-0000-0000-C000-000000000046")]
        private class CShellLink
        {
        }

        /// <summary>
        /// IShellLinkW; the members stand in the order of the native vtable.
        /// </summary>
        [ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IShellLinkW
        {
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, IntPtr pfd, uint fFlags);
            void GetIDList(out IntPtr ppidl);
            void SetIDList(IntPtr pidl);
            void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cch);
            void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
            void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cch);
            void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
            void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cch);
            void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
            void GetHotkey(out short pwHotkey);
            void SetHotkey(short wHotkey);
            void GetShowCmd(out int piShowCmd);
            void SetShowCmd(int iShowCmd);
            void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cch, out int piIcon);
            void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
            void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
            void Resolve(IntPtr hwnd, uint fFlags);
            void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }

        #endregion

        #region Fields

        private IShellLinkW link = (IShellLinkW)new CShellLink();

        private string iconPath = string.Empty;

        private int iconIndex;

        #endregion

        #region Properties

        public string Target
        {
            set { link.SetPath(value); }
        }

        public string Arguments
        {
            set { link.SetArguments(value); }
        }

        public string WorkingDirectory
        {
            set { link.SetWorkingDirectory(value); }
        }

        public string Description
        {
            set { link.SetDescription(value); }
        }

        public string IconPath
        {
            set { iconPath = value; link.SetIconLocation(iconPath, iconIndex); }
        }

        public int IconIndex
        {
            set { iconIndex = value; link.SetIconLocation(iconPath, iconIndex); }
        }

        public LinkDisplayMode DisplayMode
        {
            set { link.SetShowCmd((int)value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the shortcut to linkPath, replacing any file there.
        /// </summary>
        public void Save(string linkPath)
        {
            ((IPersistFile)link).Save(linkPath, true);
        }

        public void Dispose()
        {
            if (link != null)
            {
                Marshal.ReleaseComObject(link);
                link = null;
            }
        }

        #endregion
    }
}
