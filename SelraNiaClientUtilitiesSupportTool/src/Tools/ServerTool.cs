/*
 * Checks server reachability. It reads the UserAPI URL from the settings XML found through a
 * registry value, connects through ServerAvailability2, calls GetDefaultAccountSettings on UserAPI
 * and reports the first user's PrincipalID. A failure at any step ends in a single "Error:"
 * message, including an empty or invalid URL rejected by the Uri constructor.
 */
using System;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using Microsoft.Win32;
using sc = SelraNia.Client.Utilities.SupportTool.Properties.Settings;
using System.Xml;
using SelraNia.Client.Web;
using System.Windows.Forms;
using System.IO;
using SelraNia.Client.Process.Services;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class ServerTool : BaseTool
    {
        public override void ExecuteTool()
        {
            try
            {
                SendMessage("Trying to get the UserAPI URL");

                string userApiUrl = string.Empty;
                string serverAddress = string.Empty;

                userApiUrl = GetUserAPIUrl();
                SendMessage("Done. Trying to execute GetDefaultAccountSettings on " + userApiUrl);

                // The Uri constructor throws on an empty or relative URL, so the tool stops before
                // any connection is attempted.
                Uri url = new Uri(userApiUrl);
                serverAddress = url.Host;

                // Connect to ensure Server Address is set correctly.
                ServerAvailability2.Instance.Connect(false);

                string principalId = this.GetDefaultAccountSettings().ToString();
                SendMessage("Succeeded: PrincipalID = " + principalId);
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// The install dir comes from the registry value, and the configured default is used when
        /// that value is absent. If the key itself is absent, GetValue returns null and ToString
        /// throws. Environment variables in the combined path are expanded, and a null XmlResolver
        /// stops external references from being fetched. Returns the trimmed text of the node
        /// selected by UserAPIXmlNode, or "" if there is none.
        /// </summary>
        private string GetUserAPIUrl()
        {
            string result = string.Empty;

            string sConfigPath =
                Environment.ExpandEnvironmentVariables(Path.Combine(Registry.GetValue
                (
                    sc.Default.SelraNiaRegistryKey,
                    sc.Default.SelraNiaInstallDirRegistryValue,
                    sc.Default.SelraNiaDefaultInstallationDir).ToString(), sc.Default.ABSettingsXmlFile));
            
            string xmlString = File.ReadAllText(sConfigPath);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlString);

            XmlNode uAPI = xmlDoc.DocumentElement.SelectSingleNode(sc.Default.UserAPIXmlNode);

            if (uAPI != null)
            {
                result = uAPI.InnerText;
            }

            return result.Trim();
        }

        private long GetDefaultAccountSettings()
        {
            SelraNia.Common.ClientDataSets.CSettingsDataSet reply = UserAPI.Instance.GetDefaultAccountSettings();

            // Assumes at least one UserDetails row; an empty reply throws on the index and
            // ExecuteTool reports it.
            return reply.UserDetails[0].PrincipalID;
        }

        protected override BaseToolSettings InitNewSettings()
        {
            return new ServerSettings();
        }
    }
}
