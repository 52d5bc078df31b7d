/*
 * Opens the log viewer window instead of doing work on the tab: ExecuteTool creates frmLogViewer,
 * gives it this tool and shows it without waiting.
 */
using System;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using SelraNia.Client.Utilities.SupportTool.LogViewer;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class LogViewerTool : BaseTool
    {
        #region Constructors

        public LogViewerTool()
            : base()
        {
        }

        #endregion

        #region Methods

        public override void ExecuteTool()
        {
            try
            {
                // ToolTabPage calls ExecuteTool from its background worker, so this form is
                // created on that thread; Show returns at once, so the tab reports the tool
                // finished as soon as the window opens.
                frmLogViewer frm = new frmLogViewer();
                frm.Tool = this;
                frm.Show();
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        protected override BaseToolSettings InitNewSettings()
        {
            return new LogViewerSettings();
        }

        #endregion
    }
}
