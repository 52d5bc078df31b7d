using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SelraNia.Common.Win32
{
    public sealed class Shlwapi
    {
        [Flags]
        public enum AssocF
        {
            Init_NoRemapCLSID = 0x1,
            Init_ByExeName = 0x2,
            /// <summary>
            /// Open_ByExeName shares the value 0x2 with Init_ByExeName, so the two flags cannot be
            /// told apart once combined.
            /// </summary>
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }

        public enum AssocStr
        {
            /// <summary>
            /// Values after Command count up from 1, so Executable is 2; they must stay in this
            /// order to match the Win32 constants.
            /// </summary>
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }

        [DllImport("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In, Out] ref uint pcchOut);

        [DllImport("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern long StrFormatByteSize(Int64 fileSize, StringBuilder buffer, int bufferSize);

        /// <summary>
        /// A thin wrapper around the AssocQueryString function.
        /// </summary>
        /// <param name="fileExtension">The file extension to return results for.</param>
        public static string GetAssociatedExecutablePath(string fileExtension)
        {
            // An empty extension is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(fileExtension)) { throw new ArgumentNullException("fileExtension"); }

            // Ensure a . is prepended to the extension provided by the user.
            if (!fileExtension.StartsWith(".")) { fileExtension = "." + fileExtension; }

            // Get the size needed so the buffer can be allocated appropriately
            uint bufferSize = 0;
            // With a null buffer the call only writes the required length, terminator included,
            // into bufferSize; the return code is not checked on either call.
            AssocQueryString(AssocF.Verify, AssocStr.Executable, fileExtension, null, null, ref bufferSize);

            // Allocate the buffer
            StringBuilder stringBuilder = new StringBuilder((int)bufferSize);

            // Query for the executable path
            AssocQueryString(AssocF.Verify, AssocStr.Executable, fileExtension, null, stringBuilder, ref bufferSize);

            // String builder now contains the path and name of the application associated with the provide extension
            string retVal = stringBuilder.ToString();

            return retVal;
        }

        /// <summary>
        /// Formats a string to represent a file size according to the rules deine here: http://msdn.microsoft.com/en-us/library/windows/desktop/bb773568%28v=vs.85%29.aspx
        /// </summary>
        /// <param name="size">The file size to format</param>
        public static string FormatByteSize(long size)
        {
            // The default StringBuilder capacity is 16 characters, so that is the buffer size
            // handed to StrFormatByteSize.
            StringBuilder sb = new StringBuilder();
            StrFormatByteSize(size, sb, sb.Capacity);
            return sb.ToString();
        }
    }
}
