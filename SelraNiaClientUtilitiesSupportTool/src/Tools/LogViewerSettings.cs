/*
 * Settings for the log viewer tab: ID 3 and three folder paths. One is the client log folder under
 * the user's roaming application data; the other two are folders under the install directory
 * returned by GetSelraNiaInstallDir.
 */
using System;
using System.IO;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class LogViewerSettings : BaseToolSettings
    {
        #region Fields

        private String m_clientLogPath;
        /// <summary>
        /// Left off the generated settings form because its name contains SUS, while ClientLogPath
        /// and UpdatesLogPath get editable fields.
        /// </summary>
        private String m_susLogPath;
        private String m_updatesLogsPath;

        #endregion

        #region Properties

        public String ClientLogPath
        {
            get { return m_clientLogPath; }
            set { m_clientLogPath = value; }
        }

        public String SUSLogPath
        {
            get { return m_susLogPath; }
            set { m_susLogPath = value; }
        }

        public String UpdatesLogPath
        {
            get { return m_updatesLogsPath; }
            set { m_updatesLogsPath = value; }
        }

        #endregion

        #region Constructors

        public LogViewerSettings()
            : base()
        {
            m_id = 3;
            m_name = "Log Viewer";
            m_tabName = "tabLogViewer";
            m_description = "This tool helps to view SelraNia logs in a more convinient way.";
            m_clientLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelraNia\\Logs"); // %appdata%\SelraNia\Logs
            // Path.Combine throws ArgumentNullException on a null part, so a null install
            // directory makes this constructor fail.
            m_susLogPath = Path.Combine(this.GetSelraNiaInstallDir(), "SmartUpdate Service\\Logs");
            m_updatesLogsPath = Path.Combine(this.GetSelraNiaInstallDir(), "Updates");
        }

        #endregion
    }
}
