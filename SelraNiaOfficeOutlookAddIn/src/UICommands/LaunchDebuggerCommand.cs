/*
 * Execute has an empty body, so the factory can create this command but running it changes
 * nothing.
 */
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class LaunchDebuggerCommand : Command
    {
        public LaunchDebuggerCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
        }
    }
}
