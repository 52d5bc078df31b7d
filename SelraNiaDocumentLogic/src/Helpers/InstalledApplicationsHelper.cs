using System;
using Microsoft.Win32;

namespace SelraNia.Document.Logic.Helpers
{
    /// <summary>
    /// Looks for installed products and updates in the Windows installer's list of installed programs.
    /// </summary>
    internal static class InstalledApplicationsHelper
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// An update of an installed product is listed as "{product code}_{patch code}"; an entry of the
        /// product whose display name names the update (e.g. "KB969604") counts as well. Where the list
        /// cannot be read, nothing counts as installed.
        /// </summary>
        public static bool GetIsApplicationInstalled(string productCode, string patchCode, string updateName)
        {
            try
            {
                using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey))
                {
                    if (uninstall == null)
                    {
                        return false;
                    }

                    foreach (string name in uninstall.GetSubKeyNames())
                    {
                        if (string.Equals(name, productCode + "_" + patchCode, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }

                        if (name.StartsWith(productCode, StringComparison.OrdinalIgnoreCase))
                        {
                            using (RegistryKey entry = uninstall.OpenSubKey(name))
                            {
                                string displayName = entry == null ? null : entry.GetValue("DisplayName") as string;
                                if (displayName != null && displayName.IndexOf(updateName, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
            }

            return false;
        }
    }
}
