/*
 * Defaults for the registry add-in activator: tool id 9, name, tab and description, plus the
 * registry key paths, the value name and the numbers meaning active and inactive. The two paths
 * name the same add-in entry, one under the machine hive and one under the user hive. LoadBehavior
 * is the value name, with 3 as the active value and 2 as the inactive value. All of these are
 * plain settable properties.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class RegistryActivatorSettings : BaseToolSettings
    {
        private List<string> m_regFolders;
        public List<string> RegFolders
        {
            get { return m_regFolders; }
            set { m_regFolders = value; }
        }

        private string m_regKey;
        public string RegKey
        {
            get { return m_regKey; }
            set { m_regKey = value; }
        }

        private int m_regValueActive;
        public int RegValueActive
        {
            get { return m_regValueActive; }
            set { m_regValueActive = value; }
        }

        private int m_regValueInactive;
        public int RegValueInactive
        {
            get { return m_regValueInactive; }
            set { m_regValueInactive = value; }
        }

        public RegistryActivatorSettings()
        {
            m_id = 9;
            m_name = "Registry Add-in Activator";
            m_tabName = "tabRegistryActivator";

            m_description = "This tool enables or disables the SelraNia Outlook addin in the system registry.";


            m_regFolders = new List<string>();
            m_regFolders.Add
                (@"HKEY_LOCAL_MACHINE\Software\Microsoft\Office\OutLook\Addins\SelraNia.OutlookAddIn.Connect");

            m_regFolders.Add
                (@"HKEY_CURRENT_USER\Software\Microsoft\Office\OutLook\Addins\SelraNia.OutlookAddIn.Connect");

            m_regKey = "LoadBehavior";
            m_regValueActive = 3;
            m_regValueInactive = 2;
        }
    }
}
