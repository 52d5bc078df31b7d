/*
 * Combines two add-in switches, a marker file (ActivatorTool) and a registry flag
 * (RegistryActivatorTool), into one state and toggles them together. AddinEnabled reports 1 only
 * when both children report enabled, otherwise 0, or -1 if reading throws. When both are enabled,
 * ExecuteTool runs the registry activator's ExecuteTool. Otherwise it runs ExecuteTool on each
 * child that reports exactly 0.
 */
using System;
using Microsoft.Win32;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    class ABAddinHealthManager : ActivatorTool
    {
        #region Fields

        ActivatorTool m_fileActivator;
        RegistryActivatorTool m_registryActivator;

        #endregion

        #region Properties

        /// <summary>
        /// Does not call the file check of the base class; the registry child is queried first, and
        /// &amp;&amp; skips the file child when the registry reports 0 or -1.
        /// </summary>
        public override int AddinEnabled
        {
            get
            {
                try
                {
                    if (m_registryActivator.AddinEnabled > 0 && m_fileActivator.AddinEnabled > 0)
                    {
                        SendMessage("SelraNia is Enabled according to registry flagging");
                        return 1;
                    }
                    SendMessage("SelraNia is Disabled according to registry flagging");
                    return 0;
                }
                catch (Exception ex)
                {
                    SendMessage("Error: " + ex.Message);
                    // ExecuteTool tests for > 0, so -1 takes the same branch as a disabled state.
                    return -1;
                }
            }
        }

        #endregion

        #region Constructors

        public ABAddinHealthManager()
            : base()
        {
            m_fileActivator   = new ActivatorTool();
            m_registryActivator = new RegistryActivatorTool();
        }

        #endregion

        #region Methods

        public override void ExecuteTool()
        {
            try
            {
                // Reading AddinEnabled here also sends its enabled or disabled status message.
                if (AddinEnabled > 0)
                {
                    m_registryActivator.ExecuteTool();
                    SendMessage("SelraNia is now disabled according to registry information");
                }
                else
                {
                    // Only children reporting exactly 0 are toggled, and a child returning -1 is
                    // left alone; e.g. with registry 1 and file 0, only the file activator runs.
                    if (m_registryActivator.AddinEnabled == 0)
                    {
                        m_registryActivator.ExecuteTool();
                        SendMessage("SelraNia is now enabled according to registry information");
                    }

                    if (m_fileActivator.AddinEnabled == 0)
                    {
                        m_fileActivator.ExecuteTool();
                        SendMessage("SelraNia is now enabled according to file system information");
                    }
                }
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        protected override BaseToolSettings InitNewSettings()
        {
            return new ABAddinHealthManagerSettings();
        }

        #endregion
    }
}
