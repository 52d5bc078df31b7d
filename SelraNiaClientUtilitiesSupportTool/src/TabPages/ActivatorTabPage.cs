/*
 * Tab page hosting the tool given at construction; it subscribes to its own Enter event with an
 * empty handler, and its SaveSettings override only defers to the base class.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using SelraNia.Client.Utilities.SupportTool.Tools;

namespace SelraNia.Client.Utilities.SupportTool.TabPages
{
    class ActivatorTabPage : ToolTabPage
    {
        public ActivatorTabPage(BaseTool tool)
            : base(tool)
        {
            Enter += new EventHandler(ActivatorTabPage_Enter);
        }

        protected override void SaveSettings()
        {
            base.SaveSettings();
        }

        private void ActivatorTabPage_Enter(object sender, EventArgs e)
        {
        }
    }
}
