/*
 * Defaults for the server tool: id 4, tab and description, plus the UserAPI URL read from
 * ABSettings.xml in the install dir and its host stored as ServerAddress.
 */
using System;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using System.IO;
using sc = SelraNia.Client.Utilities.SupportTool.Properties.Settings;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class ServerSettings : BaseToolSettings
    {
        private string m_serverAddress;
        public string ServerAddress
        {
            get { return m_serverAddress; }
            set { m_serverAddress = value; }
        }

        private string m_userAPIUrl;
        public string UserAPIUrl
        {
            get { return m_userAPIUrl; }
            set { m_userAPIUrl = value; }
        }

        public ServerSettings()
        {
            m_id = 4;
            m_name = "Server Tool";
            m_tabName = "tabServerTool";
            m_description = "This tool verifies that the server exists and tries to execute a basic operation.";

            m_userAPIUrl = GetUserAPIUrl();

            // An empty URL, whether missing or unreadable, leaves ServerAddress empty. A non-empty
            // value that is not an absolute URI makes the Uri constructor throw from this
            // constructor.
            if (!String.IsNullOrEmpty(m_userAPIUrl))
            {
                Uri url = new Uri(m_userAPIUrl);
                m_serverAddress = url.Host;
            }
            else
            {
                m_serverAddress = "";
            }
        }

        /// <summary>
        /// Scans the text rather than parsing XML. It returns what lies between "&lt;UserAPI&gt;"
        /// and "&lt;/UserAPI&gt;" on the first line containing the start tag, so
        /// "&lt;UserAPI&gt;abc&lt;/UserAPI&gt;" gives "abc"; the 9 skips the length of
        /// "&lt;UserAPI&gt;". Any exception is swallowed and "" returned. That includes a closing
        /// tag on another line, where endIdx of -1 makes Substring throw.
        /// </summary>
        private string GetUserAPIUrl()
        {
            try
            {
                string[] fileLines = File.ReadAllLines(Path.Combine(GetSelraNiaInstallDir(), "ABSettings.xml"));

                foreach (string line in fileLines)
                {
                    if (line.Trim().IndexOf("<UserAPI>") > -1)
                    {
                        int startIdx = (line.IndexOf("<UserAPI>")) + 9;
                        int endIdx = line.IndexOf("</UserAPI>");

                        return line.Substring(startIdx, endIdx - startIdx);
                    }
                }
            }
            catch { }

            return "";
        }
    }
}
