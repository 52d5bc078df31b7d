using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using SelraNia.Client.Common;
using SelraNia.Client.Common.ABSettings.ABSections;
using SelraNia.Common.Logging;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.Helpers
{
    /// <summary>
    /// Small helpers of the add-in: thread state and the getting-started page shown on the first
    /// use of the SelraNia folders.
    /// </summary>
    internal static class Miscellenous
    {
        private const string REGISTRY_KEY = @"Software\SelraNia";

        internal static bool IsThreadRunning(Thread thread)
        {
            return thread != null && thread.IsAlive &&
                   (thread.ThreadState & (ThreadState.Unstarted | ThreadState.Stopped | ThreadState.Aborted)) == 0;
        }

        /// <summary>
        /// Shows the getting-started page (the GettingStartedFileName of the install folder) unless
        /// the user asked not to see it again or the page is not installed.
        /// </summary>
        internal static void ShowGettingStartedIfNeeded()
        {
            try
            {
                if (IsGettingStartedDisabled(Consts.GETTING_STARTED_REGISTERED_IN_REGISTRY))
                {
                    return;
                }

                SettingsFilesAndFolders files = AddInManager.Instance.Proxy.ABSettings.FilesAndFolders;
                string path = Path.Combine(files.InstallDir ?? string.Empty, files.GettingStartedFileName ?? string.Empty);
                if (!File.Exists(path))
                {
                    return;
                }

                new GettingStartedForm(Path.GetFullPath(path)).Show();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Warn("Cannot show the getting started page.", ex);
            }
        }

        /// <summary>
        /// Records the user's "don't show again" choice, in the registry when the page was
        /// registered there, otherwise in the client's local storage.
        /// </summary>
        internal static void DontShowGettingStartedAgain(bool registeredInRegistry, bool dontShow)
        {
            try
            {
                if (registeredInRegistry)
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY))
                    {
                        key.SetValue(LocalStorageConsts.UserSettingsConsts.DoNotShowGettingStartedForm, dontShow ? 1 : 0);
                    }
                }
                else
                {
                    AddInManager.Instance.Proxy.LocalStorageAPI.Write(LocalStorageConsts.UserSettingsConsts.DoNotShowGettingStartedForm, dontShow);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Warn("Cannot save the getting started choice.", ex);
            }
        }

        private static bool IsGettingStartedDisabled(bool registeredInRegistry)
        {
            if (registeredInRegistry)
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY))
                {
                    return key != null && Convert.ToInt32(key.GetValue(LocalStorageConsts.UserSettingsConsts.DoNotShowGettingStartedForm, 0)) != 0;
                }
            }

            return AddInManager.Instance.Proxy.LocalStorageAPI.Read<bool>(LocalStorageConsts.UserSettingsConsts.DoNotShowGettingStartedForm, false);
        }
    }
}
