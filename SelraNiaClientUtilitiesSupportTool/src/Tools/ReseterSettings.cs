/*
 * Defaults for the reset tool: id 5, tab and description, the temp root "%appdata%\SelraNia", and
 * the two subfolders whose files are cleared when ClearAllFiles is false. ClearAllFiles starts
 * false, so by default only the files in those subfolders are removed, not the whole root.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class ReseterSettings : BaseToolSettings
    {
        private string m_tempFoldersPath;
        public string TempFoldersPath
        {
            get { return m_tempFoldersPath; }
            set { m_tempFoldersPath = value; }
        }

        private List<string> m_tempFolders;
        public List<string> TempFolders
        {
            get { return m_tempFolders; }
            set { m_tempFolders = value; }
        }

        private bool m_clearAll;
        public bool ClearAllFiles
        {
            get { return m_clearAll; }
            set { m_clearAll = value; }
        }

        public ReseterSettings()
        {
            m_id = 5;
            m_name = "Reset SelraNia";
            m_tabName = "tabReseterTool";
            m_description = "This tool resets all the SelraNia local settings. Outlook\\Word should be closed before" + Environment.NewLine +
                            "running this tool.";

            m_clearAll = false;
            // ReseterTool swaps in the real folder with a case-sensitive string Replace, so the
            // "%appdata%" token must keep this exact case.
            m_tempFoldersPath = @"%appdata%\SelraNia";
            m_tempFolders = new List<string>();
            m_tempFolders.AddRange(new string[] { "TemplateCache", "TempMeetings"});
        }
    }
}
