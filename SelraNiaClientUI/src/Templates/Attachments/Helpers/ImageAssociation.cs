/*
 * Supplies shell icons for files and extensions, with an optional shortcut overlay.
 * ExtractAssociatedIcon uses the file itself when it exists and can be read. Otherwise it looks
 * the icon up by extension: it creates an empty temp file with that extension, asks SHGetFileInfo
 * for its small or large icon, deletes the temp files and returns an owned copy. Every lookup
 * writes into one shared static SHFILEINFO buffer and reads hIcon back from it.
 */
namespace SelraNia.Client.UI.Templates.Attachments.Helpers
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;

	using SelraNia.Client.Resources.Binaries;

	public class ImageAssociation
	{
		/// <summary>
		/// The sequential layout with in-place strings of 260 and 80 characters lets SHGetFileInfo
		/// fill the struct directly.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SHFILEINFO
		{
			public IntPtr hIcon;
			public IntPtr iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		};

		internal class Win32
		{
			/// <summary>
			/// SHGFI_ICON asks for a handle in hIcon, and a size flag is OR-ed in. Because the
			/// large flag is zero, a large icon is what you get when no size flag is set.
			/// </summary>
			public const uint SHGFI_ICON = 0x000000100;     // get icon
			public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
			public const uint SHGFI_SMALLICON = 0x000000001;     // get small icon


			[DllImport("shell32.dll", CallingConvention = CallingConvention.StdCall
				, CharSet = CharSet.Unicode, ExactSpelling = false)]
			public static extern IntPtr SHGetFileInfo(
				[MarshalAs(UnmanagedType.LPTStr)] string pszPath,
				uint dwFileAttributes,
				ref SHFILEINFO psfi,
				uint cbSizeFileInfo,
				uint uFlags);

			[DllImport("user32.dll", SetLastError = true)]
			public static extern bool DestroyIcon(IntPtr hIcon);
		};

		private static SHFILEINFO shfileinfo = new SHFILEINFO();

		static ImageAssociation()
		{
		}

		/// <summary>
		/// Two files result from this. GetTempFileName creates tempRootStr, and an empty file is
		/// written at that name plus the extension. Both are deleted after the call, and failures
		/// are only logged. The caller must destroy the returned handle.
		/// </summary>
		private static IntPtr GetIconIntPtr(String extension, uint flags)
		{
			// Must determine if the file exists or else all folders regardless of actual name will be found
			string tempRootStr = Path.GetTempFileName();
			string tempFileName = tempRootStr + extension;

			File.WriteAllText(tempFileName, String.Empty);

			Win32.SHGetFileInfo(
				tempFileName,
				0,
				ref shfileinfo,
				(uint)Marshal.SizeOf(shfileinfo),
				flags
				);
		  
			TryDeleteFile(tempRootStr);
			TryDeleteFile(tempFileName);

			return shfileinfo.hIcon;
		}

		private static Icon GetSmallIconForFileExtension(String extension)
		{
			IntPtr hIcon = GetIconIntPtr(extension, Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
			// The returned Icon is an owned copy; the shell's handle is destroyed here.
			Icon myIcon;
			using (Icon shellIcon = Icon.FromHandle(hIcon))
				myIcon = (Icon)shellIcon.Clone();
			Win32.DestroyIcon(hIcon);

			return myIcon;
		}

		/// <summary>
		/// Follows the same ownership steps as the small variant, with the large-icon flag.
		/// </summary>
		private static Icon GetLargeIconForFileExtension(String extension)
		{
			IntPtr hIcon = GetIconIntPtr(extension, Win32.SHGFI_ICON | Win32.SHGFI_LARGEICON);
			Icon myIcon;
			using (Icon shellIcon = Icon.FromHandle(hIcon))
				myIcon = (Icon)shellIcon.Clone();
			Win32.DestroyIcon(hIcon);

			return myIcon;
		}

		/// <summary>
		/// Only heights of 16 and 32 are served, and the extension is lowercased first. Any other
		/// height, such as 24, returns null.
		/// </summary>
		private static Icon GetIconForFile(string fileName, Size size)
		{
			Icon result = null;
			int iSize = size.Height;
			String extension = Path.GetExtension(fileName).ToLower();

			if (iSize == 16)    // get small icon
			{
				result = GetSmallIconForFileExtension(extension);
			}
			else if (iSize == 32)  // get large icon
			{
				result = GetLargeIconForFileExtension(extension);
			}

			return result;
		}

		/// <summary>
		/// Uses the large icon the system associates with the .htm extension.
		/// </summary>
		public static Icon GetUrlIcon()
		{
			return GetLargeIconForFileExtension(".htm");
		}

		/// <summary>
		/// Raises a ArgumentException when the file does not exist 
		/// and the Extension is not not registered in the system.
		/// </summary>
		public static Icon ExtractAssociatedIcon(string fileName, Size size, bool isLink)
		{
			Icon result = null;

			// The extension lookup is the fallback when the file is missing or when
			// Icon.ExtractAssociatedIcon throws ArgumentException.
			if (System.IO.File.Exists(fileName))
			{
				try
				{
					result = Icon.ExtractAssociatedIcon(fileName);
				}
				catch (ArgumentException) //when the file cannot be opened
				{
					result = GetIconForFile(fileName, size);
				}
			}
			else
			{
				result = GetIconForFile(fileName, size);
			}

			if (isLink)
				AddShortcutIcon(ref result);

			return result;
		}

		/// <summary>
		/// Draws the shortcut image at the top-left corner of a bitmap copy. It then replaces the
		/// caller's reference with a new icon built from that bitmap's HICON.
		/// </summary>
		private static void AddShortcutIcon(ref Icon icon)
		{
			Bitmap bmp = icon.ToBitmap();

			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.DrawIcon(Resources.Binaries.Resx.Images.shortcut, 0, 0);
			}

			icon = Icon.FromHandle(bmp.GetHicon());
		}

		private static void TryDeleteFile(string fileName)
		{
			try
			{
				File.Delete(fileName);
			}
			catch (Exception ex)
			{
				SelraNia.Common.Logging.Log.ClientLog.Error(
					String.Format("Can't delete temp file {0}", fileName),
					ex);
			}
		}
	}
}
