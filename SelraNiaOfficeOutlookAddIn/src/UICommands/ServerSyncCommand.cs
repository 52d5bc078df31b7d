/*
 * Asks the mail items manager to refresh the stored data for the current user. No selection is
 * read and no dialog check runs.
 */
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class ServerSyncCommand : Command
    {
        public ServerSyncCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {

        }

        public override void Execute()
        {
            AddInManager.Instance.MailItemsManager.RefreshStorage(UserID);
        }
    }
}
