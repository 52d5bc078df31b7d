/*
 * Keeps every SystemInformationSettings value, including the Office and install paths, and
 * replaces only the id (6), name, tab name and description. That lets SendToSupportTool hand this
 * object straight to SystemInformationTool.
 */
using System;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class SendToSupportSettings : SystemInformationSettings
    {
        public SendToSupportSettings()
        {
            m_id = 6;
            m_name = "Send Current State to Support";
            m_tabName = "tabSendToSupport";
            m_description = "This tool gathers all the needed information for the support team" + Environment.NewLine +
                            "and opens a new mail with the information attached.";
        }
    }
}
