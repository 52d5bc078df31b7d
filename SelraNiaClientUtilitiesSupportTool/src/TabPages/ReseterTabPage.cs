/*
 * Tab page whose StartTool calls RunTool directly with a null sender and a DoWorkEventArgs
 * carrying a null argument, so RunTool runs on the thread that calls StartTool.
 */
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using SelraNia.Client.Utilities.SupportTool.Tools;

namespace SelraNia.Client.Utilities.SupportTool.TabPages
{
    class ReseterTabPage : ToolTabPage
    {
        public ReseterTabPage(BaseTool tool)
            : base(tool)
        {
        }

        protected override void SaveSettings()
        {
            base.SaveSettings();
        }

        protected override void StartTool()
        {
            RunTool(null, new DoWorkEventArgs(null));
        }
    }
}
