/*
 * Tab page whose StartTool saves the page's settings first and then calls the tool's ExecuteTool
 * directly, on the thread that invoked StartTool.
 */
using System.Windows.Forms;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using SelraNia.Client.Utilities.SupportTool.Tools;

namespace SelraNia.Client.Utilities.SupportTool.TabPages
{
    class LogViewerTabPage : ToolTabPage
    {
        public LogViewerTabPage(BaseTool tool)
            : base(tool)
        {
        }

        protected override void SaveSettings()
        {
            base.SaveSettings();
        }

        protected override void StartTool()
        {
            SaveSettings();
            Tool.ExecuteTool();
        }
    }
}
