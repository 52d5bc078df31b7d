/*
 * Asks the mail items manager to refresh schedules for the current user, without reading any
 * selection.
 */
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class RefreshSchedulesCommand : Command
    {
        public RefreshSchedulesCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {

        }

        public override void Execute()
        {
            AddInManager.Instance.MailItemsManager.RefreshSchedules(UserID);
        }
    }
}
