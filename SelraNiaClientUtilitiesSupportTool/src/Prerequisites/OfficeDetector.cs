/*
 * Detects installed Office applications and their major versions by reading HKEY_CLASSES_ROOT.
 * Each property passes one OfficeApplication name to IsAppInstalled or GetAppVersion, and both go
 * through GetAppRegistryKey, so a name counts as installed whenever its class key can be opened.
 * Nothing is cached, so every property read opens the registry again.
 */
using System;
using Microsoft.Win32;

namespace SelraNia.Client.Utilities.SupportTool.Prerequisites
{
    internal sealed class OfficeDetector
    {
        public static bool AccessInstalled
        {
            get { return IsAppInstalled(OfficeApplication.Access); }
        }
        public static bool ExcellInstalled
        {
            get { return IsAppInstalled(OfficeApplication.Excell); }
        }
        public static bool InfoPathInstalled
        {
            get { return IsAppInstalled(OfficeApplication.InfoPath); }
        }
        public static bool OutlookInstalled
        {
            get { return IsAppInstalled(OfficeApplication.Outlook); }
        }
        public static bool PowerPointInstalled
        {
            get { return IsAppInstalled(OfficeApplication.PowerPoint); }
        }
        public static bool PublisherInstalled
        {
            get { return IsAppInstalled(OfficeApplication.Publisher); }
        }
        public static bool WordInstalled
        {
            get { return IsAppInstalled(OfficeApplication.Word); }
        }
        public static bool OfficeInstalled
        {
            get
            {
                // Short-circuits in the order written, so it stops at the first application found
                // and reads no further keys.
                return OutlookInstalled || WordInstalled || ExcellInstalled || AccessInstalled
                    || PowerPointInstalled || InfoPathInstalled || PublisherInstalled;
            }
        }

        public static int AccessVersion
        {
            get { return GetAppVersion(OfficeApplication.Access); }
        }
        public static int ExcellVersion
        {
            get { return GetAppVersion(OfficeApplication.Excell); }
        }
        public static int InfoPathVersion
        {
            get { return GetAppVersion(OfficeApplication.InfoPath); }
        }
        public static int OutlookVersion
        {
            get { return GetAppVersion(OfficeApplication.Outlook); }
        }
        public static int PowerPointVersion
        {
            get { return GetAppVersion(OfficeApplication.PowerPoint); }
        }
        public static int PublisherVersion
        {
            get { return GetAppVersion(OfficeApplication.Publisher); }
        }
        public static int WordVersion
        {
            get { return GetAppVersion(OfficeApplication.Word); }
        }

        /// <summary>
        /// True when the class key for appName exists; exceptions from the registry are rethrown,
        /// not turned into false.
        /// </summary>
        public static bool IsAppInstalled(string appName)
        {
            try
            {
                return GetAppRegistryKey(appName) != null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // returns 0 if this app is not installed, else returns real version, 
        // e.g. 11 for Outlook 2003
        public static int GetAppVersion(string appName)
        {
            // Stays 0 unless every check below passes: the key exists and has subkeys, it has a
            // CurVer subkey, and that subkey's default value holds a dot with text after the last
            // one.
            int appVersion = 0;

            try
            {
                RegistryKey appRegKey = GetAppRegistryKey(appName);
                if (appRegKey != null && appRegKey.SubKeyCount > 0)
                {
                    RegistryKey curVerRegKey = appRegKey.OpenSubKey("CurVer");
                    if (curVerRegKey != null)
                    {
                        // string.Empty names the key's default value; a non-string value becomes
                        // null through the as cast and leaves the version at 0.
                        string curVerStr = curVerRegKey.GetValue(string.Empty) as string;
                        if (!string.IsNullOrEmpty(curVerStr) && curVerStr.Contains("."))
                        {
                            int lastDotIndex = curVerStr.LastIndexOf('.');
                            // Skips a value that ends in a dot, where Substring would give an
                            // empty string.
                            if (lastDotIndex < curVerStr.Length - 1)
                            {
                                // For a CurVer value of Word.Application.12 the text after the
                                // last dot is 12, so 12 is returned; non-numeric text makes
                                // TryParse set 0.
                                int.TryParse(curVerStr.Substring(lastDotIndex + 1), out appVersion);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return appVersion;
        }

        private static RegistryKey GetAppRegistryKey(string appName)
        {
            // OpenSubKey opens the key read-only and returns null rather than throwing when the
            // key is absent.
            return Registry.ClassesRoot.OpenSubKey(appName);
        }
    }
}
