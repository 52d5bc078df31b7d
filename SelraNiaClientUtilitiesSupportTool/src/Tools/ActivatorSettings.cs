/*
 * Settings for the file-based activator: ID 1, tab title and description, and HiddenFilePath, the
 * marker file whose presence ActivatorTool reads as disabled.
 */
using System;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using System.IO;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class ActivatorSettings : BaseToolSettings
    {
        #region Fields

        private String m_hiddenFilePath;

        #endregion

        #region Properties

        public String HiddenFilePath
        {
            get { return m_hiddenFilePath; }
            set { m_hiddenFilePath = value; }
        }

        #endregion

        #region Constructors

        public ActivatorSettings()
            : base()
        {
            m_id = 1;
            m_name = "Add-in Activator";
            m_tabName = "tabActivator";
            m_description = "This tool enables or disables the SelraNia Addins.";

            // Resolves to a file in a subfolder of the current user's roaming application data
            // folder; being a string property, it appears as an editable field on the settings
            // form.
            m_hiddenFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelraNia\\~AddinDisabled");
        }

        #endregion
    }
}
