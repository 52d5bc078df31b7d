using System;
using System.IO;
using Microsoft.Win32;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.AutoUpdate
{
    /// <summary>
    /// A downloaded update waiting to be installed: the setup it holds and where its executable
    /// was stored. The client process writes it and the update agent, running as another user,
    /// reads it, so its folders and registry key are machine-wide.
    /// </summary>
    [Serializable]
    public class ClientUpdateInfo : InfoBase<ClientUpdateInfo>
    {
        /// <summary>
        /// The version of "no update".
        /// </summary>
        public static readonly Version EmptyVersion = new Version(0, 0, 0, 0);

        public ClientUpdateInfo()
        {
        }

        public ClientUpdateInfo(SetupInfo setupDetails, string executablePath)
        {
            SetupDetails = setupDetails;
            ExecutablePath = executablePath;
        }

        public SetupInfo SetupDetails { get; set; }

        public string ExecutablePath { get; set; }

        /// <summary>
        /// The folder updates are downloaded to, under the common application data folder;
        /// created when missing.
        /// </summary>
        public static string GetHomePath()
        {
            string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AssemblyData.Instance.Company), "Updates");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The folder the update agent leaves its &lt;CodeName&gt;.err result files in; created when
        /// missing.
        /// </summary>
        public static string GetLogPath()
        {
            string path = Path.Combine(GetHomePath(), "Logs");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// HKLM\Software\&lt;Company&gt;\&lt;Product&gt;\Updates, one subkey per installed update. Opened
        /// for reading it is null when missing; opened for writing it is created.
        /// </summary>
        public static RegistryKey OpenRegistryKey(bool writable)
        {
            string keyName = string.Join(@"\", new string[] { "Software", AssemblyData.Instance.Company, AssemblyData.Instance.Product, "Updates" });
            return writable ? Registry.LocalMachine.CreateSubKey(keyName) : Registry.LocalMachine.OpenSubKey(keyName);
        }

        /// <summary>
        /// The subkey of the given update, named after its code name.
        /// </summary>
        public static RegistryKey OpenRegistryKey(ClientUpdateInfo info, bool writable)
        {
            using (RegistryKey baseKey = OpenRegistryKey(writable))
            {
                if (baseKey == null)
                {
                    return null;
                }
                return writable ? baseKey.CreateSubKey(info.SetupDetails.CodeName) : baseKey.OpenSubKey(info.SetupDetails.CodeName);
            }
        }
    }
}
