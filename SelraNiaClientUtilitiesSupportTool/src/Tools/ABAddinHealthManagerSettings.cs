/*
 * Settings for the combined state manager tab: fixed ID 10, title, tab name and description, plus
 * a HiddenFilePath copied from a temporary ActivatorSettings so both start from the same default
 * path.
 */
using System;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class ABAddinHealthManagerSettings : BaseClasses.BaseToolSettings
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

        public ABAddinHealthManagerSettings()
            : base()
        {
            m_id = 10;
            m_name = "Addins State Manager";
            m_tabName = "tabStateManager";
            m_description = "Managing the overall state of the SelraNia Addins Client on the local machine.";

            ActivatorSettings defs = new ActivatorSettings();

            // Copied once at construction; later changes to either settings object do not affect
            // the other.
            m_hiddenFilePath = defs.HiddenFilePath;
        }

        #endregion
    }
}
