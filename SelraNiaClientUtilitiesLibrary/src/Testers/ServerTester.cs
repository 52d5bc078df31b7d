/*
 * Checks the server in two stages. First it reads the user API URL from the settings XML in the
 * install directory and connects through ServerAvailability2. Then it requests the default account
 * settings through UserAPI. A first-stage failure is reported as a settings problem and its catch
 * throws, so the second stage runs only after the host was read. In the second stage a
 * PingException gets a message naming that host, and any other exception is wrapped as an
 * unresponsive server.
 */
using System;
using System.IO;
using System.Xml;
using SelraNia.Client.Utilities.Library.Properties;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Web;


namespace SelraNia.Client.Utilities.Library.Testers
{
    public class ServerTester : BaseTester
    {
        #region Constructors

        public ServerTester()
        {
            name = "Server communication";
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
            string serverAddress = string.Empty;

            try
            {
                // Only the host part of the URL is kept, for the ping message; an empty or
                // relative URL makes the Uri constructor throw, which is caught below.
                serverAddress = new Uri(GetUserAPIUrl()).Host;
                // Connect runs inside the first try, so its failures also surface under the
                // settings-file message.
                ServerAvailability2.Instance.Connect(false);
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("Failed getting the server address from the settings file.", ex);
            }

            try
            {
                GetDefaultAccountSettings();
            }
            catch (System.Net.NetworkInformation.PingException)
            {
                // The PingException is not attached as the inner exception.
                ThrowHelper.ThrowPreqException(string.Format("Failed pinging the server at address '{0}'.", serverAddress));
            }
            catch (Exception ex)
            {
                ThrowHelper.ThrowPreqException("The SelraNia server is not responding as expected.", ex);
            }
        }

        #endregion Overrides

        /// <summary>
        /// Finds the first &lt;PrincipalID&gt; after the first "&lt;UserDetails" and returns the
        /// text up to the next &lt;/PrincipalID&gt;; 13 is the length of "&lt;PrincipalID&gt;".
        /// Example: "&lt;UserDetails&gt;&lt;PrincipalID&gt;42&lt;/PrincipalID&gt;" returns "42". A
        /// missing tag makes IndexOf return -1, and the later calls throw.
        /// </summary>
        private string ParsePrinicipalID(string input)
        {
            int position = input.IndexOf("<UserDetails");
            position = input.IndexOf("<PrincipalID>", position);
            return input.Substring(position + "<PrincipalID>".Length, input.IndexOf("</PrincipalID>", position) - position - 13);
        }

        /// <summary>
        /// Combines the install directory (registry value or default) with the ABSettingsXmlFile
        /// name. Loads the file as XML with no resolver, so no external resources are fetched.
        /// Returns the trimmed text of the UserAPIXmlNode XPath match, or an empty string when
        /// there is no match.
        /// </summary>
        private string GetUserAPIUrl()
        {
            string url = string.Empty;
            string settingsPath = Path.Combine(ExternalAccess.RegistryGetValue(Settings.Default.SelraNiaRegistryKey,
                                                                               Settings.Default.SelraNiaInstallDirRegistryValue,
                                                                               Settings.Default.SelraNiaDefaultInstallationDir).ToString(), Settings.Default.ABSettingsXmlFile);
            string content = ExternalAccess.FileReadAllText(settingsPath);
            XmlDocument parser = new XmlDocument();
            parser.XmlResolver = null;
            parser.LoadXml(content);
            XmlNode userApiUrlNode = parser.DocumentElement.SelectSingleNode(Settings.Default.UserAPIXmlNode);
            if (userApiUrlNode != null)
            {
                url = userApiUrlNode.InnerText;
            }

            return url.Trim();
        }

        private void GetDefaultAccountSettings()
        {
            // Only the success of the call matters; the ID is read and then discarded. An empty
            // UserDetails makes the [0] index throw, which counts as a failed server response.
            long principalID = UserAPI.Instance.GetDefaultAccountSettings().UserDetails[0].PrincipalID;
        }
    }
}
