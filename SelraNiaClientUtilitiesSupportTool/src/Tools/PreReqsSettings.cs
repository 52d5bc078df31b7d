/*
 * Settings for the prerequisites checker: ID 7, tab text, and two lists of lower-case assembly
 * names, while the remaining settings come from OfficeSettings. One list holds four
 * microsoft.office.interop assemblies and the other four microsoft.office.tools assemblies. The
 * lists are not string, int or bool, so the generated settings form leaves them out.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class PreReqsSettings : OfficeSettings
    {
        #region Fields

        private List<String> m_PIADlls;
        private List<String> m_VSTORDlls;

        #endregion

        #region Properties

        public List<String> PIADlls
        {
            get { return m_PIADlls; }
            set { m_PIADlls = value; }
        }

        public List<String> VSTORDlls
        {
            get { return m_VSTORDlls; }
            set { m_VSTORDlls = value; }
        }

        #endregion

        #region Constructors

        public PreReqsSettings()
            : base()
        {
            m_id = 7;
            m_name = "Prerequisites Checker";
            m_tabName = "tabPrerequisites";
            m_description = "This tool checks whether SelraNia's prerequisites exist on the client host or not.";

            m_PIADlls = new List<string>();
            // Four interop names for Outlook, Word, smart tags and Excel.
            m_PIADlls.AddRange(new string[] {
                "microsoft.office.interop.outlook",
                "microsoft.office.interop.word",
                "microsoft.office.interop.smarttag",
                "microsoft.office.interop.excel"});

            m_VSTORDlls = new List<string>();
            // Four microsoft.office.tools names: common, Excel, Outlook and Word.
            m_VSTORDlls.AddRange(new string[] {
                "microsoft.office.tools.common",
                "microsoft.office.tools.excel",
                "microsoft.office.tools.outlook",
                "microsoft.office.tools.word"});
        }

        #endregion
    }
}
