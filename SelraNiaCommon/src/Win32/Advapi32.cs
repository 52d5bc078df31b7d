using System.Runtime.InteropServices;

namespace SelraNia.Common.Win32
{
    /// <summary>
    /// Sadly, there's no managed way to log on using a saved password under
    /// ASP.NET. So we must import this function from the Win32 API.
    /// </summary>
    public sealed class Advapi32
    {
        /// <summary>
        /// A false return leaves the reason in the Win32 last error, read with
        /// Marshal.GetLastWin32Error; a token returned in phToken must be released with
        /// CloseHandle.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, LOGON32_LOGON dwLogonType, LOGON32_PROVIDER dwLogonProvider, out System.IntPtr phToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool ImpersonateLoggedOnUser(System.IntPtr hToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool RevertToSelf();

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(System.IntPtr hObject);

        // logon types
        public enum LOGON32_LOGON : int
        {
            INTERACTIVE = 2,
            /// <summary>
            /// Implicit values continue from the one before: NETWORK is 3, BATCH is 4,
            /// NEW_CREDENTIALS is 9.
            /// </summary>
            NETWORK,
            BATCH,
            SERVICE = 5,
            UNLOCK = 7,
            NETWORK_CLEARTEXT = 8,
            NEW_CREDENTIALS
        }

        // logon providers
        public enum LOGON32_PROVIDER : int
        {
            DEFAULT = 0,
            /// <summary>
            /// Implicit values follow DEFAULT: WINNT50 is 1, WINNT40 is 2, WINNT35 is 3.
            /// </summary>
            WINNT50,
            WINNT40,
            WINNT35
        }
    }
}
