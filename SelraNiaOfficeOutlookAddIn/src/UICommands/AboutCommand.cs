/*
 * Shows the client's About display through the shared add-in client API. It reads no selection and
 * needs no user ID.
 */
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class AboutCommand : Command
    {
        public AboutCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            AddInManager.Instance.ClientAPI.ShowAbout();
        }
    }
}
