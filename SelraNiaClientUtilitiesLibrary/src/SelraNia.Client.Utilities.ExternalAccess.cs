/*
 * Wraps the registry, file, file-version, ping, SOAP upload and Windows Installer calls the
 * testers make in virtual methods, so a subclass can replace any of them.
 * BaseTester.ExternalAccess holds the single static instance that all testers share. Most methods
 * pass straight through to the framework call. The file methods expand environment variables in
 * the path first, and the OS queries turn Environment.OSVersion into a SystemType and a
 * service-pack number.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using SelraNia.Client.Utilities.Library.Testers;
using Microsoft.Win32;

namespace SelraNia.Client.Utilities.Library
{
    public class ExternalAccessProvider
    {
        #region Imports

        /// <summary>
        /// The call reports through the install state it returns, not through the last error.
        /// </summary>
        [DllImport("msi.dll", EntryPoint = "MsiLocateComponent", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern MsiInstallState MsiLocateComponent(string component, string path, ref uint pathSize);

        [DllImport("kernel32.dll")]
        private static extern void SetLastError(uint errorCode);

        #endregion Imports

        #region Virtuals

        /// <summary>
        /// Returns null when the value is absent; the testers check for null before casting.
        /// </summary>
        public virtual object RegistryGetValue(RegistryKey key, string name)
        {
            return key.GetValue(name);
        }

        /// <summary>
        /// Opens read-only and returns null when the subkey does not exist, which is how the
        /// testers check whether a key is present.
        /// </summary>
        public virtual RegistryKey RegistryOpenKey(RegistryKey hive, string name)
        {
            return hive.OpenSubKey(name);
        }

        public virtual RegistryKey RegistryOpenKey(RegistryKey hive, string name, bool writable)
        {
            return hive.OpenSubKey(name, writable);
        }

        /// <summary>
        /// Opens the subkey if it already exists and otherwise creates it, in both cases with write
        /// access.
        /// </summary>
        public virtual RegistryKey RegistryCreateSubKey(RegistryKey key, string subkey)
        {
            return key.CreateSubKey(subkey);
        }

        public virtual void RegistrySetValue(RegistryKey key, string name, object value)
        {
            key.SetValue(name, value);
        }

        public virtual void RegistryDeleteSubKey(RegistryKey key, string subKey)
        {
            // Throws when the subkey has child keys or does not exist.
            key.DeleteSubKey(subKey);
        }

        /// <summary>
        /// Takes a full key name that includes the hive. Returns defaultValue when the value is
        /// missing and null when the key itself is missing.
        /// </summary>
        public virtual object RegistryGetValue(string keyName, string valueName, object defaultValue)
        {
            return Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
        }

        public virtual bool FileExists(string path)
        {
            // Environment variables such as %ProgramFiles% in the path are expanded before the
            // check, so settings can hold unexpanded paths.
            return System.IO.File.Exists(Environment.ExpandEnvironmentVariables(path));
        }

        public virtual void FileDelete(string path)
        {
            System.IO.File.Delete(Environment.ExpandEnvironmentVariables(path));
        }

        public virtual string[] FileReadAllLines(string path)
        {
            return System.IO.File.ReadAllLines(Environment.ExpandEnvironmentVariables(path));
        }

        public virtual string FileReadAllText(string path)
        {
            return System.IO.File.ReadAllText(Environment.ExpandEnvironmentVariables(path));
        }

        public virtual Version GetFileVersion(string fileName)
        {
            // The name is passed without environment expansion. The Version constructor throws
            // when FileVersion is null or not in dotted-number form, and TestOfficeVersion catches
            // that.
            return new Version(FileVersionInfo.GetVersionInfo(fileName).FileVersion);
        }

        public virtual IPStatus ServerPing(string address, int timeout)
        {
            Ping p = new Ping();

            // Send throws PingException when the request cannot be made at all; a timeout or an
            // unreachable host shows only in the returned status.
            PingReply r = p.Send(address, timeout);
            return r.Status;
        }

        public virtual string ServerUploadData(string address, string method, string soapMesasge)
        {
            // Sends the current user's default credentials and a fixed SOAPAction header; the body
            // is UTF-8 encoded and the response is decoded as UTF-8.
            WebClient wc = new WebClient();
            wc.Credentials = CredentialCache.DefaultCredentials;
            wc.Headers["Content-Type"] = "text/xml; charset=utf-8";
            wc.Headers.Add("SOAPAction", "http://selrania.com/webservices/GetDefaultAccountSettings");

            byte[] response = wc.UploadData(address, method, Encoding.UTF8.GetBytes(soapMesasge));

            return Encoding.UTF8.GetString(response);
        }

        public virtual bool LocateComponent(string component)
        {
            return LocateComponent(component, MsiInstallState.Local);
        }

        public virtual bool LocateComponent(string component, MsiInstallState state)
        {
            // No path buffer is passed, so only the returned install state is used.
            uint pathSize = uint.MaxValue;

            SetLastError(0);
            MsiInstallState msiState = MsiLocateComponent(component, null, ref pathSize);

            // Any returned state other than the requested one yields false; the one-argument
            // overload asks for MsiInstallState.Local.
            return msiState == state;
        }

        public virtual SystemType GetOSType()
        {
            SystemType result = SystemType.NotSupported;

            Version version = Environment.OSVersion.Version;
            // Maps major.minor 5.0, 5.1, 5.2 and 6.0 to Win2000, XP, Server2003 and Vista. Every
            // other version, newer ones included, stays NotSupported.
            if (version.Major == 5 && version.Minor == 0)
            {
                result = SystemType.Win2000;
            }
            else if (version.Major == 5 && version.Minor == 1)
            {
                result = SystemType.XP;
            }
            else if (version.Major == 5 && version.Minor == 2)
            {
                result = SystemType.Server2003;
            }
            else if (version.Major == 6 && version.Minor == 0)
            {
                result = SystemType.Vista;
            }
            return result;
        }

        public virtual int GetOSServicePack()
        {
            int result = 0;

            // String will be in the format of 'Service Pack X'
            string[] parts = Environment.OSVersion.ServicePack.Split(' ');
            // Takes the last space-separated word, so "Service Pack 3" gives 3. An empty string,
            // or text that does not end in a number, leaves result at 0 because TryParse fails.
            int.TryParse(parts[(parts.GetUpperBound(0))], out result);

            return result;
        }

        #endregion Virtuals
    }
}
