/*
 * Opens the search manager's main window for the current user. The call goes to
 * SearchManager.OpenManager, whatever the class name suggests.
 */
using SelraNia.Client.API;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class OpenMyViewsWindowCommand : Command
    {
        public OpenMyViewsWindowCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            ABClientAPI.SearchManager.OpenManager(UserID);
        }
    }
}
