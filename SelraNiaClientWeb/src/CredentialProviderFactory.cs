using System;

namespace SelraNia.Client.Web
{
    /// <summary>
    /// Tells which way the server credentials are obtained on this system.
    /// </summary>
    public static class CredentialProviderFactory
    {
        /// <summary>
        /// True on Windows XP (NT 5.1) and later, where the credential store and the CredUI
        /// prompt are available.
        /// </summary>
        public static bool IsWindowsXPOrAbove
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version >= new Version(5, 1);
            }
        }
    }
}
