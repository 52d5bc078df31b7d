/*
 * Exposes installation settings read once from HKLM\Software\<company>\<product>, where the
 * company and product names come from AssemblyData. The static constructor fills readonly fields
 * the first time the class is used, and the properties only return those fields. Registry changes
 * made afterwards are therefore not seen while the process runs. If the key is absent, the three
 * paths stay null and the three options stay Unknown.
 */
using System;
using Microsoft.Win32;
using SelraNia.Common.Utilities;


namespace SelraNia.Client.Common.Utils
{
    public class SetupOptions
    {
        // Source setup path directory
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly string sourceDir = null;

        // Target path directory
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly string targetDir = null;

        // Install path directory
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly string installDir = null;

        // Desktop Link status
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly SetupOptionState desktopLink= SetupOptionState.Unknown;

        // Quick Launch Link status
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly SetupOptionState quickLaunchLink = SetupOptionState.Unknown;

        // AutoUpdate status
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly SetupOptionState autoUpdate = SetupOptionState.Unknown;


        static SetupOptions()
        {
            // Open registry KEY
            string regValue = string.Join(@"\",new string[]{"Software", AssemblyData.Instance.Company, AssemblyData.Instance.Product});
            // The key is opened read-only. The path values are cast to string, so a value stored
            // with another registry type throws here, and that surfaces as a
            // TypeInitializationException on first use of the class.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(regValue);

            if (key != null)
            {
                // get paths
                sourceDir = (string)key.GetValue("SourceDir");
                targetDir = (string)key.GetValue("TargetDir");
                installDir = (string)key.GetValue("InstallDir");

                // get options
                desktopLink = ReadState(key, "DesktopLink");
                quickLaunchLink = ReadState(key, "QuickLaunchLink");
                autoUpdate = ReadState(key, "AutoUpdate");

                // close the registry key
                key.Close();
            }
        }

        public static String SourceDir
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return sourceDir;
            }
        }
        
        public static String TargetDir
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return targetDir;
            }
        }

        public static String InstallDir
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return installDir;
            }
        }

        public static SetupOptionState DesktopLink
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return desktopLink; }
        }


        public static SetupOptionState QuickLaunchLink
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return quickLaunchLink; }
        }

        public static SetupOptionState AutoUpdate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return autoUpdate; }
        }

        /// <summary>
        /// Read a button state from a given registry key
        /// Possible values: Unknown , Empty string, 1 string
        /// </summary>
        /// <param name="key"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static SetupOptionState ReadState(RegistryKey key, string name)
        {
            // A missing value gives Unknown, an empty string gives Disabled, and exactly "1" gives
            // Enabled. Anything else, such as "0" or "yes", stays Unknown. Non-string values go
            // through ToString, so a DWORD of 1 also counts as Enabled.
            SetupOptionState state = SetupOptionState.Unknown;

            // read the value
            Object valueObj = key.GetValue(name);

            if (valueObj != null)
            {
                string valueString = valueObj.ToString();

                if (valueString.Length == 0)
                    state = SetupOptionState.Disabled;
                else if (valueString.Equals("1"))
                    state = SetupOptionState.Enabled;
            }
            
            return state;
        }
    }
}
