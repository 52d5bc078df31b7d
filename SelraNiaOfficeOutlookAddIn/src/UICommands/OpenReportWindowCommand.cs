/*
 * Opens the report manager window for the current user through the client API's report manager,
 * without reading any selection.
 */
using SelraNia.Client.API;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class OpenReportWindowCommand : Command
    {
        public OpenReportWindowCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            ABClientAPI.ReportManager.OpenManager(UserID);
        }
    }
}
