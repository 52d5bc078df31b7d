/*
 * Settings for the installed add-ins listing: ID 10, tab text, and two lists that drive
 * InstalledAddins. One list holds the registry folders scanned under both hives, and the other
 * holds the value names substituted into its output template. Both are List<string>, so the
 * generated settings form shows no field for them.
 */
using System.Collections.Generic;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class InstalledAddinsSettings : BaseToolSettings
    {
        #region Fields

        private List<string> m_regFolders;
        private List<string> m_regKeys;

        #endregion

        #region Properties

        public List<string> RegFolders
        {
            get { return m_regFolders; }
            set { m_regFolders = value; }
        }

        public List<string> RegKeys
        {
            get { return m_regKeys; }
            set { m_regKeys = value; }
        }

        #endregion

        #region Constructors

        public InstalledAddinsSettings()
            : base()
        {
            m_id = 10;
            m_name = "Installed Addins Tool";
            m_tabName = "tabInstalledAddins";
            m_description = "This tool shows all the currenly installed Outlook\\Word addins.";

            m_regFolders = new List<string>();
            // Paths are relative to a hive root; InstalledAddins opens each one under both
            // LocalMachine and CurrentUser.
            m_regFolders.Add("SOFTWARE\\Microsoft\\Office\\Outlook\\Addins");
            m_regFolders.Add("SOFTWARE\\Microsoft\\Office\\Word\\Addins");
            m_regKeys = new List<string>();
            // Each name must also appear as [name] in the outputFormat of InstalledAddins to show
            // up in the text.
            m_regKeys.Add("FriendlyName");
            m_regKeys.Add("Description");
            m_regKeys.Add("LoadBehavior");
        }

        #endregion
    }
}
