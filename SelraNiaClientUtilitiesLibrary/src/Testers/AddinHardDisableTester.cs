/*
 * Looks under HKEY_CURRENT_USER for a disabled-items subkey below two resiliency keys. The keys
 * come from the Outlook11 and Outlook12 resiliency settings, with the application name filled in
 * by GetSettingByApplication. Test fails as soon as either subkey exists; Fix deletes each one it
 * finds by opening its parent for writing. Failures in either method, registry errors included,
 * come out as a PreqException with the original as inner exception.
 */
using System;
using System.Diagnostics;
using SelraNia.Client.Utilities.Library.Properties;
using Microsoft.Win32;

namespace SelraNia.Client.Utilities.Library.Testers
{
    public class AddinHardDisableTester : BaseTester
    {
        #region Constructors

        public AddinHardDisableTester()
        {
            name = "Addin hard-disable";
        }

        #endregion Constructors

        #region Overrides

        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override void Test()
        {
            try
            {
                // Each setting is a format string whose {0} takes the application name. For
                // AppEnum values other than Outlook and WinWord that name is null, so {0} becomes
                // empty.
                string[] officeSubkeys = new string[]
                {
                    GetSettingByApplication(Settings.Default.Outlook11ResiliencyRegistryKey, AppEnum),
                    GetSettingByApplication(Settings.Default.Outlook12ResiliencyRegistryKey, AppEnum)
                };

                foreach (string subkey in officeSubkeys)
                {
                    // Example: subkey "A\Resiliency" and key name "Items" give
                    // "A\Resiliency\Items".
                    string registryKey =
                        string.Format("{0}\\{1}", subkey, Settings.Default.DisabledItemsRegistryKeyName);

                    // Only the key's presence matters here; none of its values are read.
                    if (ExternalAccess.RegistryOpenKey(Registry.CurrentUser, registryKey) != null)
                    {
                        // Throws on the first subkey found, so the second resiliency key is not
                        // checked once the first has the subkey.
                        ThrowHelper.Throw(string.Format("{0} registry key exists.", registryKey));
                    }
                }
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("Addins are hard-disabled.", ex);
            }
        }

        public override void Fix()
        {
            try
            {
                string[] officeSubkeys = new string[]
                {
                    GetSettingByApplication(Settings.Default.Outlook11ResiliencyRegistryKey, AppEnum),
                    GetSettingByApplication(Settings.Default.Outlook12ResiliencyRegistryKey, AppEnum)
                };

                foreach (string subkey in officeSubkeys)
                {
                    string registryKey =
                        string.Format("{0}\\{1}", subkey, Settings.Default.DisabledItemsRegistryKeyName);

                    // Opening for writing throws when the key is not writable, and the catch turns
                    // that into the fix-failure PreqException.
                    if (ExternalAccess.RegistryOpenKey(Registry.CurrentUser, registryKey, true) != null)
                    {
                        // Delete DisabledItems key.
                        RegistryKey resiliencyKey = ExternalAccess.RegistryOpenKey(Registry.CurrentUser, subkey, true);
                        // DeleteSubKey removes only a key with no child keys; a key that has
                        // children throws, and the fix fails.
                        ExternalAccess.RegistryDeleteSubKey(resiliencyKey,
                                                            Settings.Default.DisabledItemsRegistryKeyName);
                    }
                }
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("Failed fixing the hard-disable.", ex);
            }
        }

        public override bool CanBeFixed
        {
            [DebuggerNonUserCode]
            get { return true; }
        }

        #endregion Overrides
    }
}
