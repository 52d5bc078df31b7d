/*
 * Adds a folder to Word's trusted locations for the current user by writing a new LocationN subkey
 * under the Office 12.0 Word Trusted Locations key. AddTrustedLocation first asks IsPathTrusted to
 * scan the existing subkeys and stops if the path is already present. It then takes the new
 * subkey's number from GetNextIndex, one past the highest numbered Location subkey.
 */
using System;
using Microsoft.Win32;  // for RegistryKey
using System.Diagnostics;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.Utils
{
    public sealed class TrustCenterHelper
    {
        // Constants used for reading/writing the registry
        const string s_RegistryTrustedLocationsPathKey = @"Software\Microsoft\Office\12.0\Word\Security\Trusted Locations";
        const string s_RegistryPathKey = "Path";
        const string s_RegistryAllowSubFoldersKey = "AllowSubFolders";
        const string s_RegistryDescriptionKey = "Description";
        const string s_RegistryLocationKeyPrefix = "Location";
        const string s_RegistrySeperator = "\\";


        #region methods


        /// <summary>
        /// Add trusted location
        /// </summary>
        /// <param name="path"></param>
        /// <param name="description"></param>
        /// <param name="allowSubFolders"></param>
        public static void AddTrustedLocation(string path, string description, bool allowSubFolders)
        {
            // OpenRemoteBaseKey with an empty machine name opens HKEY_CURRENT_USER on the local
            // machine.
            RegistryKey key = RegistryKey.OpenRemoteBaseKey(RegistryHive.CurrentUser, string.Empty);
            
            // Opened writable because a subkey is created under it. When this user has no such
            // Office key, the method logs and writes nothing.
            RegistryKey trustedLocationsKey = key.OpenSubKey(s_RegistryTrustedLocationsPathKey, true);
            if (trustedLocationsKey == null)
            {
                Log.ClientLog.Debug(@"Cannot Add SelraNia to Trusted Location. Software\Microsoft\Office\12.0\Word\Security\Trusted Locations not found");
                return;
            }
            
            if (IsPathTrusted(trustedLocationsKey, path))
            {//already trusted -nothing to do here.
                return;
            }
            
            int newLocationIndex = -1;
            newLocationIndex = GetNextIndex(trustedLocationsKey);

            string newLocationKeyName = s_RegistryLocationKeyPrefix + newLocationIndex.ToString();

            RegistryKey newLocationKey = trustedLocationsKey.CreateSubKey(newLocationKeyName);

            //the path is enivornment valriable - expendable value type
            newLocationKey.SetValue(s_RegistryPathKey, path, (path.Contains("%")? RegistryValueKind.ExpandString : RegistryValueKind.String) );
            
            newLocationKey.SetValue(s_RegistryDescriptionKey, description, RegistryValueKind.String);
            // allowSubFolders is stored as a DWORD value.
            newLocationKey.SetValue(s_RegistryAllowSubFoldersKey, allowSubFolders, RegistryValueKind.DWord);
            newLocationKey.Close();

            trustedLocationsKey.Close();
            key.Close();
        }

        public static bool IsPathTrusted(RegistryKey trustedLocationsKey, string path)
        {
            RegistryKey currentLocationKey;
            string currentLocationPath;

            foreach (string locationName in trustedLocationsKey.GetSubKeyNames())
            {
                currentLocationKey = trustedLocationsKey.OpenSubKey(locationName);
                // The raw, unexpanded value is compared by exact case-sensitive match, so
                // %APPDATA%\X and its expanded form count as different paths. A subkey without a
                // Path value reads as an empty string and matches only an empty path.
                currentLocationPath = (string)currentLocationKey.GetValue(s_RegistryPathKey, string.Empty, RegistryValueOptions.DoNotExpandEnvironmentNames);
                currentLocationKey.Close();
                if (currentLocationPath == path)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns one more than the highest integer found after the Location prefix, so Location0
        /// and Location3 give 4. Names whose suffix is not an integer are ignored, and with no such
        /// subkeys the result is 0.
        /// </summary>
        static int GetNextIndex(RegistryKey _trustedLocations)
        {
            int ret = -1;
            foreach (string locationName in _trustedLocations.GetSubKeyNames())
            {
                if (locationName.StartsWith(s_RegistryLocationKeyPrefix))
                {
                    int index = -1;
                    if (int.TryParse(locationName.Replace(s_RegistryLocationKeyPrefix, string.Empty), out index)
                        && index > ret)
                    {
                        ret = index;
                    }
                }
            }

            return ++ret;
        }


        #endregion

    }
}
