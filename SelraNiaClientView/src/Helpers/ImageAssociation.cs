/*
 * Produces icons for files and web links. A file on a fixed local drive that is not a link gives
 * its own associated icon. Any other path, any link, or a failed extraction falls back to the
 * shell icon for the file's extension, which is obtained by creating an empty temporary file with
 * that extension and querying SHGetFileInfo. Extension icons come only in 16 and 32 pixel heights,
 * links get a shortcut overlay, and all shell lookups share one static SHFILEINFO buffer.
 */
using SelraNia.Client.Resources.Binaries.Resx;
using static SelraNia.Common.Logging.Log;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace SelraNia.Client.View.Helpers
{
    public class ImageAssociation
    {
        /// <summary>
        /// SHGFI_ICON makes SHGetFileInfo fill hIcon, and it is combined with the small or large
        /// flag to pick the size.
        /// </summary>
        internal class Win32
        {
            // Constants that we need in the function call
            public const uint SHGFI_ICON = 0x100;
            public const uint SHGFI_LARGEICON = 0x0; // 'Large icon
            public const uint SHGFI_SMALLICON = 0x1; // 'Small icon

            // The function is located in the SHELL32 library 
            [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
            public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes,
                                             ref SHFILEINFO psfi, uint cbSizeFileInfo,
                                             uint uFlags);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern bool DestroyIcon(IntPtr hIcon);
        }

        /// <summary>
        /// Managed form of the shell's file info record. Field order and the inline string buffers
        /// of 260 and 80 characters determine the marshalled size passed as cbSizeFileInfo.
        /// </summary>
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// Each lookup overwrites this shared buffer, and only hIcon is read back.
        /// </summary>
        private static SHFILEINFO shfileinfo = new SHFILEINFO();

        static ImageAssociation()
        {
            shfileinfo = new SHFILEINFO();
        }

        /// <summary>
        /// Returns a native icon handle that the caller must destroy. The shell is queried with an
        /// existing path: GetTempFileName creates a uniquely named empty file, and a second empty
        /// file with the extension appended is written next to it, e.g. "tmpA1B2.tmp" plus ".pdf"
        /// gives "tmpA1B2.tmp.pdf". With an empty extension both names point to one file, and the
        /// second delete finds nothing.
        /// </summary>
        private static IntPtr GetIconIntPtr(string extension, uint flags)
        {
            string tempFileName = Path.GetTempFileName();
            string tempFileWithExtension = tempFileName + extension;
            File.WriteAllText(tempFileWithExtension, string.Empty);
            Win32.SHGetFileInfo(tempFileWithExtension, 0, ref shfileinfo, (uint)Marshal.SizeOf(shfileinfo), flags);
            TryDeleteFile(tempFileName);
            TryDeleteFile(tempFileWithExtension);
            return shfileinfo.hIcon;
        }

        private static Icon GetSmallIconForFileExtension(string extension)
        {
            IntPtr hImg = GetIconIntPtr(extension, Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
            // The clone is kept, and the shell's handle is then released with DestroyIcon.
            Icon icon = (Icon)Icon.FromHandle(hImg).Clone();
            Win32.DestroyIcon(hImg);
            return icon;
        }

        private static Icon GetLargeIconForFileExtension(string extension)
        {
            IntPtr hImg = GetIconIntPtr(extension, Win32.SHGFI_ICON | Win32.SHGFI_LARGEICON);
            Icon icon = (Icon)Icon.FromHandle(hImg).Clone();
            Win32.DestroyIcon(hImg);
            return icon;
        }

        /// <summary>
        /// Only heights 16 and 32 are served; any other height returns null, and a link then gets
        /// no shortcut overlay.
        /// </summary>
        private static Icon GetIconByExtension(string fileName, Size size)
        {
            Icon retIcon = null;
            int iconSizeType = size.Height;
            // The extension keeps its dot and is lowercased, e.g. "Report.PDF" becomes ".pdf".
            // Only height selects the icon: 16 gives small, 32 gives large, 24 gives null, and
            // width is ignored.
            string extension = Path.GetExtension(fileName).ToLower();

            if (iconSizeType == 16)
            {
                retIcon = GetSmallIconForFileExtension(extension);
            }
            else if (iconSizeType == 32)
            {
                retIcon = GetLargeIconForFileExtension(extension);
            }

            return retIcon;
        }

        /// <summary>
        /// Always returns the large .htm icon, whatever size it is later drawn at.
        /// </summary>
        public static Icon GetUrlIcon()
        {
            return GetLargeIconForFileExtension(".htm");
        }
        /// <summary>
        /// Uses the same height rule as the extension lookup, and any height other than 16 or 32
        /// gives null.
        /// </summary>
        public static Icon GetUrlIconBySize(Size size)
        {
            int iconSizeType = size.Height;
            Icon retIcon = null;

            if (iconSizeType == 16)
            {
                retIcon = GetSmallIconForFileExtension(".htm");
            }
            else if (iconSizeType == 32)
            {
                retIcon = GetLargeIconForFileExtension(".htm");
            }

            return retIcon;
        }

        /// <summary>
        /// Extract the associated icon for a file.
        /// If the file cannot be read (network for example) it will extract the icon associate with its extnesion.
        /// If the filePath is a link, the icon will get a shortcut overlay.
        /// </summary>
        public static Icon ExtractAssociatedIcon(string fileName, Size size, bool isLink)
        {
            Icon retIcon = null;
            var associationViaExtensionRequired = false;
            // For example, C:\docs\a.pdf on a fixed drive, not a link, reads the icon from the
            // file itself and ignores size. A UNC path, a relative name, a non-fixed drive, an
            // unparsable rooted string or any link uses the extension icon.
            if (Path.IsPathRooted(fileName))
            {
                try
                {
                    Uri uri = new Uri(fileName);
                    if (!uri.IsUnc)
                    {
                        DriveInfo driveInfo = new DriveInfo(Path.GetPathRoot(fileName));
                        if (driveInfo.DriveType == DriveType.Fixed && !isLink)
                        {
                            try
                            {
                                retIcon = Icon.ExtractAssociatedIcon(fileName);
                            }
                            catch (Exception)
                            {
                                associationViaExtensionRequired = true;
                            }
                        }
                        else
                        {
                            associationViaExtensionRequired = true;
                        }
                    }
                    else
                    {
                        associationViaExtensionRequired = true;
                    }
                }
                catch (UriFormatException) //not a valid path
                {
                    associationViaExtensionRequired = true;
                }
            }
            else
            {
                associationViaExtensionRequired = true;
            }

            if (associationViaExtensionRequired)
            {
                retIcon = GetIconByExtension(fileName, size);
            }

            // A null icon from an unsupported height stays null and gets no overlay.
            if (isLink && retIcon != null)
            {
                AddShortcutIcon(ref retIcon);
            }

            return retIcon;
        }

        /// <summary>
        /// Draws the overlay at the top-left of a bitmap copy. The 16 pixel overlay is used only
        /// when both sides are at most 16, otherwise the 32 pixel one, and the caller's reference
        /// is replaced with the new icon.
        /// </summary>
        private static void AddShortcutIcon(ref Icon icon)
        {
            Bitmap finalBitmap = icon.ToBitmap();
            Graphics g = Graphics.FromImage(finalBitmap);
            if (icon.Size.Height <= 16 && icon.Size.Width <= 16)
            {
                g.DrawIcon(Images.ShortCut16, 0, 0);
            }
            else
            {
                g.DrawIcon(Images.ShortCut32, 0, 0);
            }
            g.Dispose();
            // The returned icon is a copy; the GetHicon handle is released here.
            IntPtr hIcon = finalBitmap.GetHicon();
            icon = (Icon)Icon.FromHandle(hIcon).Clone();
            try
            {
                Win32.DestroyIcon(hIcon);
            }
            catch (EntryPointNotFoundException)
            {
                // Mono's user32 has no DestroyIcon.
            }
            finalBitmap.Dispose();
        }

        /// <summary>
        /// Logs and swallows any delete error, so a leftover temp file does not interrupt the icon
        /// lookup.
        /// </summary>
        private static void TryDeleteFile(string fileName)
        {
            try
            {
                File.Delete(fileName);
            }
            catch (Exception ex)
            {

                ClientLog.Error(String.Format("Can't delete temp file {0}", fileName), ex);
            }
        }
    }
}
