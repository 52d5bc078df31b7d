using SelraNia.Common.Logging;
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace SelraNia.Client.Common.Utils
{

    /// <summary>
    /// Static helpers for switching the add-in on and off, reading version files and reading
    /// install settings from HKLM. The private constructor prevents instances.
    /// </summary>
    public class AddinHelper
    {
        public const string IPC_FILE_VERSION_FILE = "RunningIPCFileVersion.txt";
        public const string INSTALL_REGISTRY_KEY = @"Software\SelraNia\SelraNia"; //hkml
        public const string INSTALL_REGISTRY_KEY_EXCEL = @"Software\SelraNia\SelraNiaExcel"; //hkml

        public const string INSTALL_REGISTRY_KEY_EXCEL_INSTALL_DIR = "InstallDir";
        public const string INSTALLED_FOR_OUTLOOK_VALUE = "InstalledForOutlook";
        public const string LIGHT_CLIENT_VALUE = "LightClient";
        public const string OUTLOOK_PROFILE_FILENAME = "ABOutlookProfile.profile";

        /// <summary>
        /// These hold a cached result for the life of the process once read. Registry changes made
        /// after the first read are not seen.
        /// </summary>
        private static bool? isInstalledForOutlook;
        private static bool? isLightClient;
        private static bool? isInstalledForExcel;

        private AddinHelper()
        { }

        public static void UnloadAddin()
        {
            // Unloads the domain the add-in runs in. Calling this from the default domain throws
            // CannotUnloadAppDomainException.
            AppDomain.Unload(AppDomain.CurrentDomain);
        }

        #region DisableAddin

        /// <summary>
        /// Creates a file which indicates that SelraNia is disabled
        /// </summary>
        public static void DisableAddin()
        {
            // A failure is only logged, so callers cannot tell whether the marker file was
            // written.
            try
            {
                File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\SelraNia\~AddinDisabled", @"__");
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Disablign SelraNia failed - Could not create disabling file", e);
            }
        }

        /// <summary>
        /// Removes the file which indicates that SelraNia is disabled. Does nothing if the file does not exist.
        /// </summary>
        public static void EnableAddin()
        {
            // File.Delete does not throw when the file is missing. Other failures are only logged.
            try
            {
                File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\SelraNia\~AddinDisabled");
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Disablign SelraNia failed - Could not create disabling file", e);
            }
        }

        /// <summary>
        /// checks whether the AddinDisabled file exists.
        /// 
        /// </summary>
        /// <remarks>The caller of this method should catch exceptions to ensure that the exception does not bubble up the stack, and never call due to errors occuring</remarks>
        public static Boolean IsAddinDisabled()
        {
            Boolean addinDisabled = false;
            // File.Exists returns false instead of throwing for a bad path or denied access, and
            // both read as enabled.
            if (System.IO.File.Exists(System.IO.Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), "~AddinDisabled")))
            {
                Log.ClientLog.Info("SelraNia is disabled");
                addinDisabled = true;
            }
            return addinDisabled;
        }

        #endregion DisableAddin

        #region IPC file version

        public static String GetSelraNiaAppDataFolder()
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelraNia");
        }

        /// <summary>
        /// Write the file version from the provided process to a file in the
        /// '%AppData%\SelraNia' folder.
        /// </summary>
        /// <seealso cref="GetFileVersionFromFile"/>
        /// <param name="p">The process from which to retrieve the file version</param>
        public static void WriteIPCFileVersionToAppDataFolder(System.Diagnostics.Process p)
        {
            string appDataDestinationPath = System.IO.Path.Combine(GetSelraNiaAppDataFolder(), AddinHelper.IPC_FILE_VERSION_FILE);
            Directory.CreateDirectory(GetSelraNiaAppDataFolder());

            WriteFileVersionToFile(p, appDataDestinationPath);
        }

        /// <summary>
        /// Write the file version from the provided <c>Process</c> to a text file at the destination location.
        /// 
        /// The file version is the version number of the running executable. It does not change for a process after it has been started.
        /// </summary>
        /// <param name="p">The <c>Process</c> from which the file version will be retrieved</param>
        /// <param name="destination">The location to which the file version will be written. Must not be null or empty.</param>
        public static void WriteFileVersionToFile(System.Diagnostics.Process p, String destination)
        {
            // p and destination are checked up front. A whitespace-only destination gets past
            // these checks and fails in the write, where it is wrapped.
            if (p == null)
            {
                throw new ArgumentNullException("p");
            }
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
            if (destination == string.Empty)
            {
                throw new ArgumentException("Destination must be a valid path.", "destination");
            }
            String fileVersion = null;
            try
            {
                // MainModule can throw, for example for a process that has exited. The message
                // then shows an empty version because fileVersion is still null.
                fileVersion = p.MainModule.FileVersionInfo.FileVersion;

                // Overwrites any earlier file. The text is written as is, with no newline.
                File.WriteAllText(destination, fileVersion);
            }
            catch (Exception fileWriteError)
            {
                throw new ApplicationException(String.Format("Error while trying to write file version '{0}' to file '{1}'.", fileVersion, destination), fileWriteError);
            }
        }

        /// <summary>
        /// Reads the IPC file version from the '%APPDATA%\SelraNia' folder.
        /// </summary>
        /// <returns>The version read from the file</returns>
        public static String GetIPCFileVersionFromAppDataFolder()
        {
            return GetFileVersionFromFile(System.IO.Path.Combine(GetSelraNiaAppDataFolder(), AddinHelper.IPC_FILE_VERSION_FILE));
        }

        /// <summary>
        /// Reads the IPC file version from the file at the specified location.
        /// </summary>
        /// <param name="path">The path of the file from which to read the file version</param>
        /// <returns>The version read from the file</returns>
        public static String GetFileVersionFromFile(String path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (path == string.Empty)
            {
                throw new ArgumentException("Path must not be empty.", "path");
            }

            try
            {
                // Returns the raw file text, untrimmed. A missing file turns into an
                // ApplicationException that wraps the read error.
                return File.ReadAllText(path);
            }
            catch (Exception fileReadError)
            {
                throw new ApplicationException(String.Format("Error while trying to read the file version from file '{0}'.", path), fileReadError);
            }

        }

        #endregion

        public static string GetSelraNiaOutlookProfile()
        {
            string profileContent = string.Empty;
            // Returns an empty string when the key, the InstallDir value or the profile file is
            // missing.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(INSTALL_REGISTRY_KEY);
            if (rk != null)
            {
                object installDirIndied = rk.GetValue(INSTALL_REGISTRY_KEY_EXCEL_INSTALL_DIR, "");
                if (installDirIndied != null)
                {
                    string installDir = (string)installDirIndied;
                    if (!string.IsNullOrEmpty(installDir))
                    {
                        string profilePath = Path.Combine(installDir, OUTLOOK_PROFILE_FILENAME);
                        if (File.Exists(profilePath))
                        {
                            profileContent = File.ReadAllText(profilePath);
                        }
                    }
                }
            }

            return profileContent;
        }

        public static bool IsInstalledForOutlook()
        {
            if (!isInstalledForOutlook.HasValue)
            {
                // Defaults to true when the key or the value is missing. Only a stored 0 gives
                // false.
                isInstalledForOutlook = true;
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(INSTALL_REGISTRY_KEY);
                if (rk != null)
                {
                    object installedForOutlookIndied = rk.GetValue(INSTALLED_FOR_OUTLOOK_VALUE, 1);
                    if (installedForOutlookIndied != null)
                    {
                        isInstalledForOutlook = ((int)installedForOutlookIndied == 0) ? false : true;
                    }
                }
            }

            return isInstalledForOutlook.Value;
        }

        /// <summary>
        /// This is the inverse of IsLightClient.
        /// </summary>
        public static bool IsInstalledForWord()
        {
            return !IsLightClient();
        }

        public static bool IsInstalledForExcel(string excelAddinAssemblyName)
        {
            // Only the assembly name on the first call is checked. Later calls return that cached
            // answer, whatever name they pass.
            if (!isInstalledForExcel.HasValue)
            {
                bool assemblyExists = IsAssemblyInGAC.AssemblyExists(excelAddinAssemblyName);
                isInstalledForExcel = assemblyExists;
            }

            return isInstalledForExcel.Value;
        }

        public static bool IsLightClient()
        {
            if (!isLightClient.HasValue)
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(INSTALL_REGISTRY_KEY);
                if (rk != null)
                {
                    // The value is read as a string. Text that is not numeric parses as 0, so "1"
                    // gives true while "0" or "abc" gives false.
                    object lightClientIndied = rk.GetValue(LIGHT_CLIENT_VALUE, "0");
                    int result = 0;
                    int.TryParse((string)lightClientIndied, out result);
                    isLightClient = result != 0;
                }
            }

            // A missing install key means this is not a light client, and that answer is cached as
            // well.
            if (!isLightClient.HasValue)
            {
                isLightClient = false;
            }

            return isLightClient.Value;
        }

    }
}
