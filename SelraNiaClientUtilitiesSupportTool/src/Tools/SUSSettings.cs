/*
 * Defaults for the service restart tool: id 8, tab and description, and the Windows service name
 * that SUSTool opens with ServiceController.
 */
using SelraNia.Client.Utilities.SupportTool.BaseClasses;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class SUSSettings : BaseToolSettings
    {
        private string m_susServiceName;
        public string SusServiceName
        {
            get { return m_susServiceName; }
            set { m_susServiceName = value; }
        }

        public SUSSettings()
        {
            m_id = 8;
            m_name = "SUS Tool";
            m_tabName = "tabSUS";
            m_description = "This tool points AB Smart Update Service to download an update.";

            m_susServiceName = "ABSUS";
        }
    }
}
