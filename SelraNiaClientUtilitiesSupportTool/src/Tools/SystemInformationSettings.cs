/*
 * Defaults for the system information tool, extending OfficeSettings: id 2, tab and description,
 * the client assembly name, and the full path of the update client executable under the SelraNia
 * install dir. SendToSupportSettings derives from this class and replaces only the id, name, tab
 * and description.
 */
using System;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using System.IO;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class SystemInformationSettings : OfficeSettings
    {
        private string m_clientAssemblyName;
        public string ClientAssemblyName
        {
            get { return m_clientAssemblyName; }
            set { m_clientAssemblyName = value; }
        }

        private string m_susPath;
        public string SUSPath
        {
            get { return m_susPath; }
            set { m_susPath = value; }
        }

        public SystemInformationSettings()
        {
            m_id = 2;
            m_name = "System Information";
            m_tabName = "tabSystemInformation";
            m_description = "This tool gets the current system information which is vital for the SelraNia" + Environment.NewLine +
                            "application.";

            m_clientAssemblyName = "SelraNia.Client.Logic";
            // The install dir is resolved once, when the object is constructed, so later changes
            // to it do not affect SUSPath.
            m_susPath = Path.Combine(GetSelraNiaInstallDir(), @"SmartUpdate Service\SmartUpdate.Client.exe");
        }
    }
}
