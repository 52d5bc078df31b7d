/*
 * Defines the common shape of every tester: a Name, a Test method, and an optional Fix gated by
 * CanBeFixed, which defaults to false. All testers share one static ExternalAccessProvider; any
 * code can replace it, but only testers can read it. The static helpers resolve the install path,
 * fill an application name into a format setting, and list each ApplicationEnum's add-in registry
 * keys with their expected LoadBehavior values.
 */
using System;
using System.Diagnostics;
using SelraNia.Client.Utilities.Library.Properties;
using SelraNia.Common.Helpers;

namespace SelraNia.Client.Utilities.Library.Testers
{
    /// <summary>
    /// Pairs an add-in registry key path, which the testers open under HKEY_CURRENT_USER, with the
    /// LoadBehavior value that key should hold.
    /// </summary>
    public struct AddInRegistryKeyInfo
    {
        public string RegistryKey;
        public int ExpectedLoadBehavior;

        public AddInRegistryKeyInfo(string registryKey, int expectedLoadBehavior)
        {
            RegistryKey = registryKey;
            ExpectedLoadBehavior = expectedLoadBehavior;
        }
    }

    public abstract class BaseTester
    {
        #region Members

        /// <summary>
        /// Wrapper class around calls to an external libraries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static ExternalAccessProvider externalAccessProvider = new ExternalAccessProvider();

        /// <summary>
        /// Backing field for AppEnum; set through the AppEnum setter or by AddinSoftDisableTester's
        /// one-argument constructor.
        /// </summary>
        protected ApplicationEnum appEnum;

        protected string name;

        #endregion Members

        #region Abstract Properties

        public abstract string Name { get; set; }

        #endregion Abstract Properties

        #region Abstract Methods

        public abstract void Test();

        #endregion Abstract Methods

        #region Properties

        /// <summary>
        /// Static, so replacing the provider affects every tester instance at once, including ones
        /// already created.
        /// </summary>
        public static ExternalAccessProvider ExternalAccess
        {
            [DebuggerNonUserCode]
            protected get { return externalAccessProvider; }
            [DebuggerNonUserCode]
            set { externalAccessProvider = value; }
        }

        public virtual ApplicationEnum AppEnum
        {
            get { return appEnum; }
            set { appEnum = value; }
        }

        #endregion Properties

        #region Virtual Methods

        /// <summary>
        /// Does nothing by default; testers that can repair something override it together with
        /// CanBeFixed.
        /// </summary>
        public virtual void Fix() { }

        public virtual bool CanBeFixed
        {
            [DebuggerNonUserCode]
            get { return false; }
        }

        #endregion Virtual Methods

        #region System.Object Overrides

        public override string ToString()
        {
            // Returns Name, so a tester whose name was never set gives null here.
            return Name;
        }

        #endregion System.Object Overrides

        public static string GetSelraNiaPath()
        {
            // Falls back to SelraNiaDefaultInstallationDir when the registry value is missing;
            // ServerTester.GetUserAPIUrl builds the same lookup inline.
            return ExternalAccess.RegistryGetValue(Settings.Default.SelraNiaRegistryKey,
                                                   Settings.Default.SelraNiaInstallDirRegistryValue,
                                                   Settings.Default.SelraNiaDefaultInstallationDir).ToString();
        }

        /// <summary>
        /// Fills {0} in setting with "Outlook" or "Word". Any other enum value, Excel included,
        /// formats with null, which leaves {0} empty. Example: "Software\{0}\Options" with WinWord
        /// gives "Software\Word\Options".
        /// </summary>
        public static string GetSettingByApplication(string setting, ApplicationEnum appEnum)
        {
            string env = null;
            switch (appEnum)
            {
                case ApplicationEnum.Outlook:
                    env = "Outlook";
                    break;
                case ApplicationEnum.WinWord:
                    env = "Word";
                    break;
            }

            return string.Format(setting, env);
        }

        /// <summary>
        /// Outlook and Excel get one entry each, expecting LoadBehaviorEnabledValue. WinWord gets
        /// two entries whose expected values come from RegistrationHelper. Any other value throws
        /// NotImplementedException.
        /// </summary>
        public static AddInRegistryKeyInfo[] GetAddInInfo(ApplicationEnum appEnum)
        {
            AddInRegistryKeyInfo[] addinRegistryKeys;

            switch (appEnum)
            {
                case ApplicationEnum.Outlook:
                    addinRegistryKeys = new AddInRegistryKeyInfo[1];
                    addinRegistryKeys[0] = new AddInRegistryKeyInfo(Settings.Default.OutlookAddinRegistryKey,
                                                                    Settings.Default.LoadBehaviorEnabledValue);
                    break;

                case ApplicationEnum.WinWord:
                    addinRegistryKeys = new AddInRegistryKeyInfo[2];

                    // Entry 0 is the starter add-in key and entry 1 the WordAddinRegistryKey
                    // entry; callers go through them in this order.
                    addinRegistryKeys[0] = new AddInRegistryKeyInfo(
                        Settings.Default.WordStarterAddinRegistryKey,
                        RegistrationHelper.GetWordStarterAddInLoadBehavior(true));

                    addinRegistryKeys[1] = new AddInRegistryKeyInfo(
                        Settings.Default.WordAddinRegistryKey,
                        RegistrationHelper.GetWordAddInLoadBehavior(true));

                    break;
                case ApplicationEnum.Excel:
                    addinRegistryKeys = new AddInRegistryKeyInfo[1];
                    addinRegistryKeys[0] = new AddInRegistryKeyInfo(Settings.Default.ExcelAddinRegistryKey,
                                                                    Settings.Default.LoadBehaviorEnabledValue);
                    break;
                default:
                    throw new NotImplementedException();
            }

            return addinRegistryKeys;
        }
    }
}
